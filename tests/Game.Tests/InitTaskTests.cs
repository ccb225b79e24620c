/*
 * Runs InitTask's static step queue in isolation. It empties the queue, adds two weighted steps,
 * and runs Execute as a coroutine on a throwaway component. It then checks the order of the steps,
 * the weighted progress and the finish event. Handlers are removed at the end because the static
 * events outlive the test.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("World")]
    public class InitTaskTests
    {
        [Fact]
        public void WeightedStepsRunInOrderAndReportProgressToTheEnd()
        {
            // The list and count are static and filled by the boot, so clearing them keeps earlier
            // tasks out of the weights.
            InitTask.initTasks.Clear();
            InitTask.totalCount = 0;
            List<string> order = new List<string>();
            List<float> progress = new List<float>();
            bool finished = false;
            InitTask later = null;
            System.Action<float> onProgress = p => progress.Add(p);
            System.Action onFinish = () => finished = true;
            InitTask.onProgresEvent += onProgress;
            InitTask.onFinishEvent += onFinish;

            InitTask.AddTask(t => { order.Add("a"); t.Done(); }, 1);
            // Weight 3 of a total of 4. The step reports half and is kept, so it can be finished
            // later.
            InitTask.AddTask(t => { order.Add("b"); later = t; t.SetProgress(0.5f); }, 3);
            MonoBehaviour runner = new GameObject("runner").AddComponent<ZComponentBase>();
            runner.StartCoroutine(InitTask.Execute());

            PlayerLoopHost.RunFrames(10);
            Assert.Equal(new[] { "a", "b" }, order);
            Assert.False(finished);
            // Worked number: a done gives 1/4 = 0.25, and b at half of its 3/4 gives 0.375, so the
            // total is 0.625.
            Assert.Equal(0.25f + 0.5f * 0.75f, progress[progress.Count - 1], 3);

            later.Done();
            Assert.True(PlayerLoopHost.RunUntil(() => finished, 10));
            Assert.Equal(1f, progress[progress.Count - 1], 3);
            // Multiplying by 1f avoids integer division, so done over total reads 1.
            Assert.Equal(1f, 1f * InitTask.doneCount / InitTask.totalCount, 3);

            InitTask.onProgresEvent -= onProgress;
            InitTask.onFinishEvent -= onFinish;
            Object.Destroy(runner.gameObject);
        }
    }
}
