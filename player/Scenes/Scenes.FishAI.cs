using System;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.Movement;
using UnityEngine;

/// <summary>
/// The fish's behaviour tree, as the editor would have saved it on the Fish prefab, put together
/// from the game's own task classes and the shared variables the fish and its tasks use.
/// </summary>
public static partial class Scenes
{
    // Root selector:
    //  1. Bait branch (aborts the lower-priority wandering as soon as its sight check passes):
    //     FishCanSeeObject finds a liked bait on the Bait layer and writes it to "Target" (and
    //     keeps watching it there) -> FishHoverNearTarget swims at it for its hoverTime (and
    //     fails if the ticket logic took the bait from the fish meanwhile) -> FishCatchBait copies
    //     "Target" to "Bait" and takes the bait -> FishFight runs until the fish is landed or lost.
    //     Nothing re-checks the sight while the fish hovers: at the bait, under or over it, the
    //     fish's view cone no longer holds it.
    //  2. Boilie branch (aborts lower priority likewise): FishCanSeeBoilie finds a liked ball's
    //     attract trigger on the Boilie layer and writes it to "Target" -> FishCheckDirectionBoilie
    //     swims to it and eats while inside, until the ball is gone.
    //  3. Plant branch: FishCanSeePlant writes a liked plant to "Target" -> FishCheckDirectionPlant
    //     claims it (the sight check never searches, so a fish keeps to its own plant).
    //  4. FishCheckDirection: wandering, which never ends by itself.
    // "Bait" is the variable Fish.BreakFree clears; "ViewDistance" and "TurnRate" are set by the fish.
    static void AssembleFishTree(BehaviorTree tree)
    {
        tree.runAsSelector = true;
        tree.restartWhenComplete = true;
        foreach (string name in new[] { "Target", "Bait" })
        {
            tree.SetVariable(name, new SharedGameObject());
        }

        Sequence baitBranch = new Sequence { abortType = AbortType.LowerPriority };
        CanSeeObject canSee = (CanSeeObject)GameTask("FishCanSeeObject");
        canSee.objectLayerMask = LayerMask.GetMask("Bait");
        canSee.targetObject = Shared(new SharedGameObject(), "Target");
        canSee.returnedObject = Shared(new SharedGameObject(), "Target");
        canSee.viewDistance = Shared(new SharedFloat(), "ViewDistance");
        FishMove hover = (FishMove)GameTask("FishHoverNearTarget");
        hover.target = Shared(new SharedGameObject(), "Target");
        hover.turnRate = Shared(new SharedFloat(), "TurnRate");
        FishCatchBait catchBait = new FishCatchBait();
        catchBait.targetValue = Shared(new SharedGameObject(), "Target");
        catchBait.storeResult = Shared(new SharedGameObject(), "Bait");
        FishFight fight = new FishFight { bait = Shared(new SharedGameObject(), "Bait") };
        baitBranch.children = new List<Task> { canSee, hover, catchBait, fight };

        tree.tasks = new List<Task>
        {
            baitBranch,
            TargetBranch("FishCanSeeBoilie", LayerMask.GetMask("Boilie"), new FishCheckDirectionBoilie { target = Shared(new SharedGameObject(), "Target") }),
            TargetBranch("FishCanSeePlant", 0, new FishCheckDirectionPlant { target = Shared(new SharedGameObject(), "Target") }),
            new FishCheckDirection()
        };
    }

    // A sight check that watches "Target", then the task that heads for what it found.
    static Sequence TargetBranch(string sightTask, int layerMask, Task goTo)
    {
        CanSeeObject canSee = (CanSeeObject)GameTask(sightTask);
        canSee.objectLayerMask = layerMask;
        canSee.targetObject = Shared(new SharedGameObject(), "Target");
        canSee.returnedObject = Shared(new SharedGameObject(), "Target");
        canSee.viewDistance = Shared(new SharedFloat(), "ViewDistance");
        return new Sequence { abortType = AbortType.LowerPriority, children = new List<Task> { canSee, goTo } };
    }

    // The species bites at any hour and in any weather. The prefabs' curves are Inspector data;
    // the code's own hour curve is 0 all day, on which no fish would ever bite.
    static void FishBitesAnyTime(Fish fish)
    {
        fish.timeCurve = AnimationCurve.Constant(0f, 24f, 1f);
        fish.rainCurve = AnimationCurve.Constant(0f, 1f, 1f);
        fish.windCurve = AnimationCurve.Constant(0f, 1f, 1f);
        fish.cloudinessCurve = AnimationCurve.Constant(0f, 1f, 1f);
    }

    // The sight and hover tasks are internal to the game's assembly; the saved tree names them.
    static Task GameTask(string typeName)
    {
        return (Task)Activator.CreateInstance(typeof(FishFight).Assembly.GetType(typeName, true));
    }

    static T Shared<T>(T variable, string name) where T : SharedVariable
    {
        variable.Name = name;
        return variable;
    }
}
