/*
 * Drives KineticScrolling frame by frame through the engine host. One test uses a credits screen
 * that feeds it an automatic scroll. The others use bare scrollers whose finger state is a lambda
 * the test controls, so drags, releases and overscroll can be stepped exactly. The asserts cover
 * the delay before credits start and their stop while held, the end buffer and the spring back,
 * coasting after release, and SpringKineticScrolling items trailing by the same world distance
 * whatever their slot's scale.
 */
using System.Collections;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class KineticScrollingTests : EngineTest
{
    [Fact]
    public void CreditsScrollOnTheirOwnAndStopWhileHeld()
    {
        GameObject screen = new GameObject("Credits");
        // The screen stays inactive while its parts are wired. Unity then runs the components'
        // Awake and OnEnable only at SetActive(true), when Scroller, Direction and MaxY are
        // already set.
        screen.SetActive(false);
        screen.AddComponent<BoxCollider>();
        GameObject content = new GameObject("Content");
        content.transform.parent = screen.transform;
        CreditsScroller credits = screen.AddComponent<CreditsScroller>();
        credits.Scroller = content.AddComponent<KineticScrolling>();
        credits.Direction = new Vector2(0f, 1f);
        credits.MaxY = 5000f;
        screen.SetActive(true);
        credits.OnFocus(new Hashtable());

        EngineHost.Run(1f);
        // After one second the content has not moved yet; by three seconds it has.
        Assert.Equal(0f, content.transform.localPosition.y);
        EngineHost.Run(2f);
        float scrolled = content.transform.localPosition.y;
        Assert.True(scrolled > 0f);

        EngineHost.Press(screen, true);
        EngineHost.DragObject(screen, new Vector2(0f, 30f));
        EngineHost.Step();
        float held = content.transform.localPosition.y;
        // While pressed, a 30 unit drag adds exactly the drag, to one decimal. The next second
        // adds nothing, so holding stops the automatic scroll.
        Assert.Equal(scrolled + 30f, held, 1);
        EngineHost.Run(1f);
        Assert.Equal(held, content.transform.localPosition.y);
    }

    [Fact]
    public void PulledPastItsEndItStopsAtTheBufferAndSpringsBack()
    {
        bool held = true;
        KineticScrolling scroller = new GameObject("Content").AddComponent<KineticScrolling>();
        // The scroller asks this lambda whether a finger is down, so flipping held stands in for
        // lifting the finger.
        scroller.GetFingerDown = () => held;
        scroller.MaxZ = 100f;
        EngineHost.Step();
        // Thirty drags of 20 ask for 600 units, far past the limit of 100. The asserts need the
        // content stopped beyond 110 but no further than 100 plus Buffer.
        for (int i = 0; i < 30; i++)
        {
            scroller.OnDrag(new Vector2(0f, 20f));
            EngineHost.Step();
        }
        float y = scroller.transform.localPosition.y;
        Assert.InRange(y, 110f, 100f + scroller.Buffer);

        // Once released, four seconds bring it back to the limit of 100, to zero decimals.
        held = false;
        EngineHost.Run(4f);
        Assert.Equal(100f, scroller.transform.localPosition.y, 0);
    }

    /// <summary>An item on a spring trails its slot as far when the slot is scaled as when it is not.</summary>
    [Fact]
    public void SpringItemsTrailAScaledSlotAsFarAsAnUnscaledOne()
    {
        KineticScrolling[] lists = new KineticScrolling[2];
        Transform[] items = new Transform[2];
        for (int i = 0; i < 2; i++)
        {
            lists[i] = new GameObject("List").AddComponent<KineticScrolling>();
            lists[i].GetFingerDown = () => false;
            lists[i].MaxX = 1000f;
            Transform slot = new GameObject("Slot").transform;
            slot.parent = lists[i].transform;
            slot.localPosition = new Vector3(10f, 0f, 0f);
            // Slot scale is 1 for the first list and 2 for the second.
            slot.localScale = Vector3.one * (i + 1);
            items[i] = new GameObject("Item").AddComponent<SpringKineticScrolling>().transform;
            items[i].parent = slot;
            items[i].localPosition = Vector3.zero;
        }
        EngineHost.Step();
        foreach (KineticScrolling list in lists)
        {
            // Both lists get the same slide of 100 in x on the same frame.
            list.sliding = new Vector2(100f, 0f);
        }
        EngineHost.Step();

        // Lag is the slot's world x minus the item's world x. It must exceed 1, and the scaled
        // slot's lag must match it to three decimals.
        float lag = items[0].parent.position.x - items[0].position.x;
        Assert.True(lag > 1f);
        Assert.Equal(lag, items[1].parent.position.x - items[1].position.x, 3);
    }

    [Fact]
    public void ReleasedItCoastsOnAndComesToRest()
    {
        bool held = true;
        KineticScrolling scroller = new GameObject("Content").AddComponent<KineticScrolling>();
        scroller.GetFingerDown = () => held;
        scroller.MaxZ = 1000f;
        EngineHost.Step();
        // A single 10 unit drag, then release. After two seconds y is past 20, so the motion
        // carried on without the finger. One more second leaves y where it was, so it has come to
        // rest.
        scroller.OnDrag(new Vector2(0f, 10f));
        EngineHost.Step();
        held = false;
        EngineHost.Run(2f);
        float y = scroller.transform.localPosition.y;
        Assert.True(y > 20f);
        EngineHost.Run(1f);
        Assert.Equal(y, scroller.transform.localPosition.y, 0);
    }
}
