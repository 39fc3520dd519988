/*
 * Steps MonoBehaviours through PlayerLoop's frames and checks what they do to their objects: a
 * fade that ends by destroying its object, and a wall whose obstacle follows its first frame and
 * its trigger.
 */
using UnityEngine;
using Xunit;

// The engine stand-in's frame loop driving first-commit MonoBehaviours.
[Collection("engine")]
public class EngineTests
{

    [Fact]
    public void SmoothDestroyFadesThenDestroysItsObject()
    {
        var go = new GameObject("fx");
        var fade = go.AddComponent<SmoothDestroy>();
        fade.Init(new Material(), Color.white, 1f);

        // Twenty frames are short of the one-second fade, so the object must still exist. Unity's
        // overloaded != treats a destroyed object as null.
        PlayerLoop.RunFrames(20);
        Assert.True(go != null);
        // 1 s at 30 frames a second: the coroutine ends and destroys the object.
        Assert.True(PlayerLoop.RunUntil(() => go == null, 30));
    }

    [Fact]
    public void WallFromItsViewStartsOpenAndClosesOnFirstEntry()
    {
        var wall = WallObject.CreateWallObject(new Vector3(-19, 0, 0.3f), new Vector3(0, 90, 0), Vector3.one);
        Assert.Equal(new Vector3(-19, 0, 0.3f), wall.transform.position);
        Assert.True(wall.Obstacle.enabled);
        Assert.Same(wall.gameObject, wall.Obstacle.gameObject);

        PlayerLoop.Step();
        Assert.False(wall.Obstacle.enabled);

        // Entering the trigger closes the wall: the obstacle is on again, the collider is off, and
        // the close animation plays.
        wall.gameObject.SendMessage("OnTriggerEnter", wall._col);
        Assert.True(wall.Obstacle.enabled);
        Assert.False(wall._col.enabled);
        Assert.True(wall.animation.IsPlaying("Prop_Wall_Close"));
    }
}
