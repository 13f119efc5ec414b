/*
 * Sends console output into a buffer, builds the scene and runs one frame when a test starts, then
 * restores shared engine settings and the console on disposal. Tests run one at a time because
 * they share these static globals.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds a fresh scene with the example's scene method, runs its first frame, and puts back the stand-ins' settings.</summary>
public abstract class SceneTest : IDisposable
{
    /// <summary>
    /// Captured before a test can change it, so that Dispose can put it back.
    /// </summary>
    readonly RuntimePlatform platform = Application.platform;
    readonly TextWriter stdout = Console.Out;
    readonly StringWriter log = new StringWriter();

    protected SceneTest()
    {
        Console.SetOut(log);
        Program.BuildScene();
        Engine.Frame(Program.Step);
    }

    public void Dispose()
    {
        Application.platform = platform;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Advertisement.result = ShowResult.Finished;
        UnityPurchasing.pays = false;
        Console.SetOut(stdout);
    }

    protected static Player Player => GameManager.Instance.player;
    protected static ScreenManager Screens => ScreenManager.Instance;
    protected string Log => log.ToString();

    protected static void Wait(float seconds)
    {
        // The frame count is the rounded quotient, so with a step of 0.02, Wait(0.5) runs 25
        // frames.
        for (int frame = 0; frame < Math.Round(seconds / Program.Step); frame++)
            Engine.Frame(Program.Step);
    }

    /// <summary>
    /// Reads a non-public instance field; with a wrong name GetField returns null and the GetValue
    /// call throws.
    /// </summary>
    protected static T Field<T>(object target, string name) =>
        (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
}
