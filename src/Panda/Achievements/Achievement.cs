/*
 * Defines the achievement data. Each Achievement carries an ordered array of steps plus two
 * integers, CurrentStep and ActionData, which it reads from PlayerPrefs when built and writes back
 * in Save. The static AchievementsController builds a fixed list of seven achievements in Load,
 * maps each action type to one of them by array index, and saves them all in SaveAll. Load must
 * run before SaveAll or GetByActionType, because both read the Achievements array it fills.
 */
using UnityEngine.Events;

namespace Panda.Achievements
{
    /// <summary>
    /// Pairs a string ID with its steps; the ID also forms the PlayerPrefs keys, so two
    /// achievements with the same ID share saved progress.
    /// </summary>
    public class Achievement
    {
        public readonly string ID;

        public AchievementStep[] Steps; 

        /// <summary>
        /// Restored from PlayerPrefs in the constructor, or 0 when nothing is saved under its key.
        /// </summary>
        private int _CurrentStep;

        private int _ActionData;

        public Achievement(string id, AchievementStep[] steps)
        {
            this.ID = id;
            this.Steps = steps;
            // For the ID "Rocket Harnessing" the key is "AH_Rocket Harnessing_STEP", spaces kept;
            // Save builds the same string, so both places must produce identical keys or saved
            // progress is not found.
            string keyStep = "AH_" + id + "_STEP";
            if (UnityEngine.PlayerPrefs.HasKey(keyStep))
            {
                this._CurrentStep = UnityEngine.PlayerPrefs.GetInt(keyStep);
            }
            else
            {
                this._CurrentStep = 0;
            }
            string keyActionData = "AH_" + id + "_ACTIONDATA";
            if (UnityEngine.PlayerPrefs.HasKey(keyActionData))
            {
                this._ActionData = UnityEngine.PlayerPrefs.GetInt(keyActionData);
            }
            else
            {
                this._ActionData = 0;
            }
        }

        /// <summary>
        /// Writes both counters under the same keys the constructor reads; it only sets the
        /// PlayerPrefs entries and does not call PlayerPrefs.Save itself.
        /// </summary>
        public void Save()
        {
            string keyStep = "AH_" + ID + "_STEP";
            UnityEngine.PlayerPrefs.SetInt(keyStep, this._CurrentStep);

            string keyActionData = "AH_" + ID + "_ACTIONDATA";
            UnityEngine.PlayerPrefs.SetInt(keyActionData, this._ActionData);
        }

        /// <summary>
        /// Plain get and set with no range check and no saving; a new value persists only after
        /// Save or SaveAll runs.
        /// </summary>
        public int CurrentStep
        {
            get { return _CurrentStep; }
            set { _CurrentStep = value; }
        }

        public int ActionData
        {
            get { return _ActionData; }
            set { _ActionData = value; }
        }
    }

    /// <summary>
    /// Holds the single global list of achievements; GetByActionType depends on the index order
    /// that Load builds.
    /// </summary>
    public static class AchievementsController
    {
        /// <summary>
        /// Null until Load runs.
        /// </summary>
        public static Achievement[] Achievements;

        public static void SaveAll()
        {
            // Throws NullReferenceException if Load has not yet filled Achievements.
            for (var i = 0; i < Achievements.Length; i++)
            {
                Achievements[i].Save();
            }            
        }

        /// <summary>
        /// Maps each action to a fixed index, so Load must keep this order: rockets 0, satellites
        /// 1, meteorites 2, millionKM 3, silverStars 4, goldenStars 5, shields 6. For example,
        /// silverStars returns Achievements[4], the one built with ID "Millionaire".
        /// </summary>
        public static Achievement GetByActionType(AH_ActionType.Actions action)
        {
            switch (action)
            {
                case AH_ActionType.Actions.rockets:
                    return Achievements[0];
                case AH_ActionType.Actions.satellites:
                    return Achievements[1];
                case AH_ActionType.Actions.meteorites:
                    return Achievements[2];
                case AH_ActionType.Actions.millionKM:
                    return Achievements[3];
                case AH_ActionType.Actions.silverStars:
                    return Achievements[4];
                case AH_ActionType.Actions.goldenStars:
                    return Achievements[5];
                case AH_ActionType.Actions.shields:
                    return Achievements[6];
                // Any other action value has no achievement and yields null, so callers must check
                // the result.
                default: return null;
            }
        }

        /// <summary>
        /// Replaces the whole array on each call; every Achievement constructor re-reads its saved
        /// values, so calling Load again discards in-memory changes that were not saved.
        /// </summary>
        public static void Load()
        {
            // Seven achievements with rising step values inside each one; the last has four steps,
            // while the others have five.
            Achievements = new Achievement[] {
                new Achievement("Rocket Harnessing", 
                    new AchievementStep[] {
                        new AchievementStep("Rocket_Harnessing_1_0", 10),
                        new AchievementStep("Rocket_Harnessing_2_0", 50),
                        new AchievementStep("Rocket_Harnessing_3_0", 100),
                        new AchievementStep("Rocket_Harnessing_4_0", 150),
                        new AchievementStep("Rocket_Harnessing_5_0", 300),
                    }
                ),
                new Achievement("Satelite Hacking",
                    new AchievementStep[] {
                        new AchievementStep("Satellite_Hacking_1", 5),
                        new AchievementStep("Satellite_Hacking_2", 20),
                        new AchievementStep("Satellite_Hacking_3", 75),
                        new AchievementStep("Satellite_Hacking_4", 150),
                        new AchievementStep("Satellite_Hacking_5", 300)
                    }
                ),
                new Achievement("Tunguska Event",
                    new AchievementStep[] {
                        new AchievementStep("Tunguska_Event_1", 5),
                        new AchievementStep("Tunguska_Event_2", 10),
                        new AchievementStep("Tunguska_Event_3", 30),
                        new AchievementStep("Tunguska_Event_4", 70),
                        new AchievementStep("Tunguska_Event_5", 100)
                    }
                ),
                new Achievement("Forrest Gump",
                    new AchievementStep[] {
                        new AchievementStep("Fly_Forrest_1", 1000),
                        new AchievementStep("Fly_Forrest_2", 5000),
                        new AchievementStep("Fly_Forrest_3", 10000),
                        new AchievementStep("Fly_Forrest_4", 50000),
                        new AchievementStep("Fly_Forrest_5", 100000)
                    }
                ),
                new Achievement("Millionaire",
                    new AchievementStep[] {
                        new AchievementStep("millionaire_1", 100),
                        new AchievementStep("millionaire_2", 500),
                        new AchievementStep("millionaire_3", 1000),
                        new AchievementStep("millionaire_4", 1500),
                        new AchievementStep("millionaire_5", 2000)
                    }
                ),
                new Achievement("Billionaire",
                    new AchievementStep[] {
                        new AchievementStep("Billionaire_1", 10),
                        new AchievementStep("Billionaire_2", 50),
                        new AchievementStep("Billionaire_3", 100),
                        new AchievementStep("Billionaire_4", 500),
                        new AchievementStep("Billionaire_5", 1000)
                    }
                ),
                new Achievement("Kevlar Suit",
                    new AchievementStep[] {
                        new AchievementStep("Kevlar_Suit_1", 5),
                        new AchievementStep("Kevlar_Suit_2", 10),
                        new AchievementStep("Kevlar_Suit_3", 30),
                        new AchievementStep("Kevlar_Suit_4", 75)
                    }
                ),
            };
        }
    }

    /// <summary>
    /// A named step with an integer Value, both fixed at construction.
    /// </summary>
    public class AchievementStep
    {
        public readonly string ID;

        public readonly int Value;

        /// <summary>
        /// Achievement.Save does not write this flag, so it starts false on every step each time
        /// Load builds new objects.
        /// </summary>
        public bool Progressed;

        public AchievementStep(string id, int value)
        {
            this.ID = id;
            this.Value = value;
        }
    }
}
