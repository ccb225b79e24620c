/*
 * Runs weighted start-up tasks in queue order, one step per frame, and reports overall progress
 * and a finish event. AddTask queues a callback and adds its weight to the total. Execute, run as
 * a coroutine, calls the head task's callback once, then waits until that callback calls Done,
 * possibly later, before dequeuing the task and crediting its weight.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class InitTask  {

    public enum State{
        Start,
        Doing,
        Done,
    }

    public static Queue<InitTask> initTasks = new Queue<InitTask>();
    public static int doneCount;
    public static int totalCount;

    public Action<InitTask> initFunc;
    public State state;
    public int weight;

    public static event Action<float> onProgresEvent;
    public static event Action onFinishEvent;

    public static void AddTask(Action<InitTask> initFunc, int weight = 1){
        var task = new InitTask();
        task.initFunc = initFunc;
        task.weight = weight;

        initTasks.Enqueue(task);
        totalCount += weight;
    }

    /// <summary>
    /// Progress is the finished weight plus the current task's fraction of its own weight, divided
    /// by the total weight and capped at 1. With a total of 4, a finished task of weight 1 and a
    /// weight-3 task at 0.5, the result is (1 + 1.5) / 4 = 0.625.
    /// </summary>
    public static float GetProgress(float fractionalPart = 0f, int weight = 1){
        return Mathf.Min ((doneCount + fractionalPart * weight) / totalCount , 1f);
    }

    public void Doing(){
        state = State.Doing;
    }
    public void Done(){
        state = State.Done;

    }

    public void SetProgress(float progress){
        if (onProgresEvent != null) {
            onProgresEvent (GetProgress (progress, weight));
        }

    }


    public static IEnumerator Execute(){

        if (onProgresEvent != null) {
            onProgresEvent (GetProgress ());
        }

        doneCount = 0;
        while (initTasks.Count > 0) {
            var task = initTasks.Peek ();

            switch (task.state) {
                case State.Start:
                    task.Doing();
                    task.initFunc (task);

                    break;
                // A task that stays in Doing because Done is never called keeps the loop waiting
                // here every frame.
                case State.Doing:
                    break;
                case State.Done:
                    initTasks.Dequeue ();
                    if (onProgresEvent != null) {
                        onProgresEvent (GetProgress (1, task.weight));
                    }

                    doneCount += task.weight;

                    break;
            }

            yield return new WaitForEndOfFrame ();
        }

        if (onFinishEvent != null) {
            onFinishEvent ();
        }
    }


    /// <summary>
    /// Calls every queued callback at once and dequeues each task whether or not Done was called,
    /// with no progress events.
    /// </summary>
    public void ExecuteImmediately(){
        while (initTasks.Count > 0) {
            var task = initTasks.Peek ();
            task.initFunc (task);
            initTasks.Dequeue ();
        }
        if (onFinishEvent != null) {
            onFinishEvent ();
        }
    }

}
