/*
 * Records the names of all clips on the Animation component at start. On the first frame that the
 * component is playing, it applies the current speed to each of those clips once. animPlaying is
 * never reset, so later changes to speed do not reach them.
 */
using UnityEngine;
using System.Collections.Generic;


public class AnimationSlider : MonoBehaviour
{   
    [SerializeField]
    private float _speed = 1;

    private bool animPlaying;
    List<string> animNames = new List<string>();
    public float speed
    {
        get
        {
            return _speed ;
        }
        set
        {
            // Stored speed stays within 0 to 2, so setting 3.5 stores 2 and setting -1 stores 0.
            float clampedValue = Mathf.Clamp(value, 0.0f, 2.0f);
            if (_speed != clampedValue)
            {
                _speed = clampedValue;
            }
        }
    }   
    void Start()
    {
        foreach (AnimationState animS in GetComponent<Animation>())
        {
            animNames.Add(animS.name);
        }
    }
    void Update()
    {        
        if (GetComponent<Animation>().isPlaying == true && !animPlaying)
        {
            animPlaying = true;
            foreach (string animName in animNames)
            {
                GetComponent<Animation>()[animName].speed = _speed;
            }
        }
    }
}
