/*
 * Shows an integer as a row of bar images: SetValue stores the number and sets each bar's sprite
 * to barOn or barOff.
 */
using UnityEngine;
using UnityEngine.UI;
public class Meter : MonoBehaviour
{
    [SerializeField]
    public Image[] bars;
    [SerializeField]
    public Sprite barOn;
    [SerializeField]
    public Sprite barOff;

    private int value;
    public int Value
    {
        get
        {
            return value;
        }
    }
    
    public void SetValue(int val)
    {
        value = val;
        for(int i=0;i<bars.Length;i++)
        {
            // Bars up to and including index value are lit, so a value of 2 lights three bars and
            // -1 lights none.
            if(i<=value)
            {
                bars[i].sprite = barOn;
            }
            else
            {
                bars[i].sprite = barOff;
            }
        }
    }

}
