/*
 * Drives an achievement popup. SetData fills the slider, the percentage and the title from an
 * Achievement. OpenAchievement then runs a coroutine that raises the panel, bounces it, holds it
 * and slides it out of view. The description kept by SetData is what hovering or ShowDesc passes
 * to the AchievementsController. Start records the resting position before hiding the panel, so
 * every OpenWindow target is measured from that resting spot.
 */
using System.Collections;
using System.Collections.Generic;
using Panda.Achievements;
using Panda.Localization;
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;

public class AchievementWindow : MonoBehaviour, IPointerEnterHandler
{
    [SerializeField] private AchievementsController _Controller;
    public AudioSource audioClip;
    public Slider progressionSlider;
    public Text achievementName;
    public Text achievementDescription;
    public Text achievementProgress;

    Vector3 initialPosition;
    private string _Description;
    Coroutine coroutine;

    public bool isIngame = true;
    /// <summary>
    /// Fraction of the remaining distance that each Lerp in OpenWindow covers per frame, so 0.15
    /// closes 15% of the gap each frame.
    /// </summary>
    float lerpSpeed = 0.15f;
    float YBounce = 15f;
    float hideAmount = -500f;
    
    private void Start () {
        initialPosition = transform.position;
        if (isIngame)
            transform.Translate(0, hideAmount, 0);
    }

    public void SetData(Achievement achievement)
    {
        // A finished achievement (CurrentStep past the last step) shows its last step. The
        // "AD_"/"AN_" keys must exist in the localization values.
        int step = Mathf.Min(achievement.CurrentStep, achievement.Steps.Length - 1);
        _Description = LocalizationController.Values["AD_" + achievement.Steps[step].ID];
        int currentStep = step + 1;
        int maxStep = achievement.Steps.Length;
        float progressSlider = 1;
        // Example with three steps: CurrentStep 1, ActionData 25 and Steps[1].Value 50 give 0.5,
        // "50 %" and "[2/3]". At CurrentStep 3 the step clamps to 2, the slider is full and the
        // title shows "[3/3]".
        if(step != achievement.Steps.Length-1)
            progressSlider = (float)achievement.ActionData / achievement.Steps[step].Value;


        progressionSlider.value = progressSlider;
        // The cast truncates, so 0.999 shows as "99 %".
        achievementDescription.text = ((int)(progressSlider *100f)).ToString() + " %";
        achievementName.text = LocalizationController.Values["AN_" +achievement.ID] + " [" + currentStep + "/" + maxStep + "]";
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (_Controller != null)
        {
            _Controller.ShowDescription(_Description);
        }
    }

    public void ShowDesc()
    {
        if (_Controller != null)
        {
            _Controller.ShowDescription(_Description);
        }
    }

    public void HideDesc()
    {
        if (_Controller != null)
        {
            _Controller.HideDescription();
        }
    }

    public void OpenAchievement(Achievement achievement)
    {
        SetData(achievement);

        // Stopping the running animation keeps two coroutines from moving the panel at once; the
        // new one starts from wherever the panel is now.
        if (coroutine != null)
            StopCoroutine(coroutine);
        coroutine = StartCoroutine(OpenWindow());
    }

    private IEnumerator OpenWindow()
    {
        Vector3 targetPosition = initialPosition;
        targetPosition.y += YBounce;
        if(audioClip)
            audioClip.Play();
        do{
            transform.position = Vector3.Lerp(transform.position, targetPosition, lerpSpeed);
            yield return new WaitForEndOfFrame();
        } while(Vector3.Distance(transform.position, targetPosition) > 1f);
        targetPosition.y -= YBounce;

        do{
            transform.position = Vector3.Lerp(transform.position, targetPosition, lerpSpeed);
            yield return new WaitForEndOfFrame();
        } while(Vector3.Distance(transform.position, targetPosition) > 0.01f);

        // This is a real-time wait, so the popup stays up for two seconds even when Time.timeScale
        // is zero.
        yield return new WaitForSecondsRealtime(2);
        targetPosition.y += hideAmount;

        do{
            // At a third of the speed, each frame covers 5% of the gap.
            transform.position = Vector3.Lerp(transform.position, targetPosition, lerpSpeed/3f);
            yield return new WaitForEndOfFrame();
        } while(Vector3.Distance(transform.position, targetPosition) > 0.01f);
        
        yield return null;
    }

    void Update(){
    }
}
