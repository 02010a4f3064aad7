/*
 * A SlidableWindow for settings. At Start it loads the music volume, effects volume, touch value
 * and input choice from PlayerPrefs and pushes them into its sliders and MultiToggle through
 * Reset. Each frame it drives the AudioMixer from the sliders, and every fifth frame it writes the
 * controls back to PlayerPrefs. Save flushes the values and returns to the menu. Discard first
 * restores the loaded values, and ResetData deletes stored progress and settings.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

namespace SELLEZO.UI
{
    public class SettingsWindow : SlidableWindow
    {

        public AudioMixer mixer;
        public Slider _msxSlider;
        public Slider _sfxSlider;
        public Slider _touchSlider;
        public MultiToggle _multiToggle;
        public Button _resetButton;
        public FadeBackground fadeBackground;

        /// <summary>
        /// These hold the values loaded at Start, so that Reset and Discard can put them back into
        /// the controls.
        /// </summary>
        private float msx;
        private float sfx;
        private int input;
        private float touch;

        // Use this for initialization
        void Start()
        {
            msx = PlayerPrefs.GetFloat("val_msx", 80);
            sfx = PlayerPrefs.GetFloat("val_sfx", 100);
            touch = PlayerPrefs.GetFloat("val_touch", 0.1f);
            input = PlayerPrefs.GetInt("val_input", 2);
            // The second read replaces the first, so the input choice defaults to 3 when nothing
            // is stored.
            input = PlayerPrefs.GetInt("val_input", 3);

            Reset();

        }

        // Update is called once per frame
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
                Save();
                     
   

            // Converts the slider value to decibels as 40*log10(v)-80, floored at -80: 100 gives 0
            // dB, 10 gives -40 and 1 gives -80. A value of 0 gives negative infinity from Log10,
            // which Max raises to -80.
            mixer.SetFloat("msxVol", Mathf.Max(-80,40f*Mathf.Log10(_msxSlider.value)-80));
            mixer.SetFloat("sfxVol", Mathf.Max(-80,40f * Mathf.Log10(_sfxSlider.value) - 80));

            // Copies the controls into PlayerPrefs every fifth frame; Save below flushes them to
            // disk explicitly.
            if (Time.frameCount%5 == 0)
                UpdatePrefs();

            base.Update();
        }

        void UpdatePrefs()
        {
            PlayerPrefs.SetFloat("val_msx", _msxSlider.value);
            PlayerPrefs.SetFloat("val_sfx", _sfxSlider.value);
            PlayerPrefs.SetInt("val_input", _multiToggle.choice);
            PlayerPrefs.SetFloat("val_touch", _touchSlider.value);
            mixer.SetFloat("msxVol", Mathf.Max(-80, 40f * Mathf.Log10(_msxSlider.value) - 80));
            mixer.SetFloat("sfxVol", Mathf.Max(-80, 40f * Mathf.Log10(_sfxSlider.value) - 80));

        }
        public void Save()
        {
            UpdatePrefs();
            PlayerPrefs.Save();
            // Save and Discard both go back to the menu; Discard puts the loaded values back in
            // PlayerPrefs without flushing them.
            fadeBackground.LoadLevel("menu");
        }

        public void Discard()
        {           
            // Reset puts the values loaded at Start back into the controls, and UpdatePrefs then
            // overwrites whatever the periodic writes had stored.
            Reset();
            UpdatePrefs();
            fadeBackground.LoadLevel("menu");

        }

        public void ResetData()
        {
            Debug.Log("RESET DATA");
            // Stops UpdatePrefs from writing the sliders back while the menu fades in.
            enabled = false;

            // Deletes the level keys hi_lvl_0 through hi_lvl_100, 101 keys in all.
            for (int i = 0; i <= 100; i ++)
            {
                PlayerPrefs.DeleteKey("hi_lvl_" + i);
               
            }

            // Clears the ten score and name pairs, val_1 to val_10 and hi_1 to hi_10.
            for (int i = 1; i <= 10; i ++)
            {
                string scoreKey = "val_" + i;
                string nameKey = "hi_" + i;
                if (PlayerPrefs.HasKey(scoreKey))
                    PlayerPrefs.DeleteKey(scoreKey);
                if (PlayerPrefs.HasKey(nameKey))
                    PlayerPrefs.DeleteKey(nameKey);


            }

          PlayerPrefs.DeleteKey("val_playernick");

          PlayerPrefs.DeleteKey("var_firstrun");
          PlayerPrefs.DeleteKey("val_lastnick");
          PlayerPrefs.DeleteKey("val_playerscore");

                  
          PlayerPrefs.DeleteKey("panda_control");
    
          
          PlayerPrefs.DeleteKey("panda_speed");
        
            
          // With the settings keys gone, the next Start falls back to the defaults 80, 100, 0.1
          // and 3.
          PlayerPrefs.DeleteKey("val_msx");
          PlayerPrefs.DeleteKey("val_sfx");
          PlayerPrefs.DeleteKey("val_touch");
          PlayerPrefs.DeleteKey("val_input");
          PlayerPrefs.DeleteKey("totalstars");
          PlayerPrefs.Save();

            fadeBackground.LoadLevel("menu");

        }

        /// <summary>
        /// Only the controls change here; PlayerPrefs are updated later by UpdatePrefs.
        /// </summary>
        public void Reset()
        {
            _msxSlider.value = msx;
            _sfxSlider.value = sfx;
            _multiToggle.choice = input;
            _touchSlider.value = touch;


        }
    
    }
}
