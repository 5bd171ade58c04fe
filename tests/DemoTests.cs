/*
 * Runs the basics and sequences demo scenes and samples their objects' transforms at set times.
 * Play.Wait adds to the clock, so each check sits at a running total: 0.48, then 0.98, then 1.98
 * seconds and so on.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The tween demos, seen through their scenes.
/// </summary>
public class DemoTests
{
    /// <summary>
    /// Passes when the squared distance is under 0.01, that is within 0.1 of the expected point; an
    /// x off by 0.05 gives 0.0025 and passes.
    /// </summary>
    static void AssertNear(Vector3 expected, Vector3 actual)
    {
        Assert.True((expected - actual).x * (expected - actual).x + (expected - actual).y * (expected - actual).y + (expected - actual).z * (expected - actual).z < 0.01f, "expected " + expected + " but was " + actual);
    }

    [Fact]
    public void BasicsMovesBothCubesThereAndBackForever()
    {
        Play.Start("basics");
        Transform cubeA = Host.Find("CubeA").transform, cubeB = Host.Find("CubeB").transform;
        Play.Wait(0.48f);
        AssertNear(new Vector3(-3, 1, 0), cubeA.position);
        Play.Wait(0.5f);
        AssertNear(new Vector3(-4, 2, 0), cubeA.position);
        AssertNear(new Vector3(0, 2, 0), cubeB.position);
        Play.Wait(1);
        AssertNear(new Vector3(-2, 0, 0), cubeA.position);
        // At 101.98 seconds cube A is back where it was at 1.98, so the motion keeps repeating.
        Play.Wait(100);
        AssertNear(new Vector3(-2, 0, 0), cubeA.position);
        AssertNear(new Vector3(2, 0, 0), cubeB.position);
    }

    [Fact]
    public void SequencesRisesTurnsSquashesAndMovesFourTimesForthAndBack()
    {
        Play.Start("sequences");
        Transform target = Host.Find("Target").transform;
        Play.Wait(0.98f);
        AssertNear(new Vector3(2, 2, 0), target.position);
        AssertNear(new Vector3(0, 135, 0), target.eulerAngles);
        AssertNear(new Vector3(1, 1, 1), target.localScale);
        Play.Wait(1);
        AssertNear(new Vector3(4, 2, 0), target.position);
        AssertNear(new Vector3(1, 0.2f, 1), target.localScale);
        Play.Wait(2);
        AssertNear(new Vector3(0, 0, 0), target.position);
        Play.Wait(2);
        AssertNear(new Vector3(4, 2, 0), target.position);
        Play.Wait(2);
        AssertNear(new Vector3(0, 0, 0), target.position);
        AssertNear(new Vector3(0, 0, 0), target.eulerAngles);
        // A second after the last return the target still rests at the origin, so the sequence has
        // stopped.
        Play.Wait(1);
        AssertNear(new Vector3(0, 0, 0), target.position);
    }
}
