/*
 * A floating score label. Set fills in its text, tint and timers and starts its animation. Update
 * then steps that animation by hand after an optional delay and fades every child widget along
 * AlphaCurve. The clock stops while the grid is paused during play. When a positive lifetime runs
 * out, the label's parent object is destroyed; a lifetime of -1 ends when the Animation component
 * stops playing.
 */
using UnityEngine;

public class DynamicScorePart : MonoBehaviour
{
    public UILabel Text;
    public float Life;
    public float delay;
    public float Alpha = 1f;
    float cachedalpha;
    public UIWidget[] Parts;
    public string Animation;
    public bool IsRunning;
    public AnimationCurve AlphaCurve;
    private SimpleButtonAnimation SBA;
    void Awake()
    {
        Parts = GetComponentsInChildren<UIWidget>();
        SBA = GetComponent<SimpleButtonAnimation>();

    }

    public void Set(string text, float lifetime, float delay, Color overlay, string Animation)
    {
        IsRunning = true;
        // An empty text keeps whatever the label already shows.
        if (text != string.Empty)
            Text.text = text;
        Life = lifetime;
        this.delay = delay;
        this.Animation = Animation;
        SBA.Play();

        for (int i = 0; i < Parts.Length; i++)
        {
            Parts[i].color = overlay;
        }
    }

    void Update()
    {
        float Time = UnityEngine.Time.deltaTime * (Gridv2.Grid.IsPaused && Spawner.GameOverStage == GameState.Play ? 0 : 1);
        if (delay > 0)
        {
            delay -= Time;
            if (delay > 0)
                return;
        }

        // A zero step skips sampling, so a paused label holds its last pose and alpha.
        if (Time > 0)
        {
            SBA.time += Time;
            SBA.Sample();
            Alpha = AlphaCurve.Evaluate(SBA.time);
            

            foreach (UIWidget w in Parts)
            {
                Color c = w.color;
                c.a = Alpha;
                w.color = c;
            }
        }

        if (Life > 0)
        {
            Life -= Time;
            if (Life <= 0)
            {
                IsRunning = false;
                Destroy(transform.parent.gameObject);
            }
        }else if (Life == -1 && !GetComponent<Animation>().isPlaying)
            IsRunning = false; //IMPORTANT If we're completely done playing an animation we're canceled!
        
    }
}
