/*
 * Checks two helper classes on their own: the game manager that keeps a single instance and turns
 * vectors, and the material factory that caches one material per shader and later disposes of
 * them.
 */
using System;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

public class ToolTests
{
    [Fact]
    public void GameManagerProKeepsOnePerSceneAndTurnsVectorsNinetyDegrees()
    {
        // The manager is the instance from its Awake on, so a second one made before the first
        // frame already removes itself.
        Play.Load("Street");
        var manager = Play.Find("GameManager");
        var second = manager.AddComponent<GameManagerPro>();
        Play.Frames(1);
        // == is used because the removed component is a destroyed Unity object, not a null
        // reference.
        Assert.True(second == null);
        Assert.Single(manager.GetComponents<GameManagerPro>());
        Assert.Same(manager.GetComponent<GameManagerPro>(), GameManagerPro._instance);
        // (3, 2, 5) becomes (-2, 3, 0): x and y are turned 90 degrees counterclockwise and z is
        // dropped.
        Assert.Equal(new Vector3(-2, 3, 0), manager.GetComponent<GameManagerPro>().NormalVector(new Vector3(3, 2, 5)));
    }

    [Fact]
    public void MaterialFactoryMakesOneMaterialPerShaderAndDisposesThem()
    {
        // The shader is made first so the factory can find it by name. An unknown name throws
        // ArgumentException.
        Host.MakeShader("Hidden/Post FX/Bloom");
        var factory = new MaterialFactory();
        var bloom = factory.Get("Hidden/Post FX/Bloom");
        Assert.Equal("PostFX - Bloom", bloom.name);
        Assert.Equal(HideFlags.DontSave, bloom.hideFlags);
        Assert.Same(bloom, factory.Get("Hidden/Post FX/Bloom"));
        Assert.Throws<ArgumentException>(() => factory.Get("Hidden/Post FX/Missing"));

        // Dispose takes effect by the next step. After it, the old material equals null and Get
        // makes a new one.
        factory.Dispose();
        Host.Step(Vector3.zero);
        Assert.True(bloom == null);
        Assert.NotSame(bloom, factory.Get("Hidden/Post FX/Bloom"));
    }
}
