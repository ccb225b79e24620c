/*
 * Schedules tasks onto a set of reusable agents. Agents wait on a stack of free ones, move to a
 * linked list while running a task, and return when it finishes or is removed. Waiting tasks sit
 * in a list ordered by descending priority. Update, called repeatedly, ticks running agents and
 * starts the head of the waiting list on each free agent. Agents must be added through AddAgent
 * before any task can start, and tasks added without agents simply wait.
 */
using System;
using System.Collections.Generic;
using GameEvents;
using TaldaVel;

public sealed class ZTaskPool<T> where T : ITask
{
    /// <summary>
    /// Predicate used by GetWaitOrWorkingTask; returning true selects the task.
    /// </summary>
    public delegate bool TaskDataCompareCallback(T o);

    /// <summary>
    /// A stack, so the most recently freed agent is reused first.
    /// </summary>
    private readonly Stack<ITaskAgent<T>> m_FreeAgents;
    private readonly LinkedList<ITaskAgent<T>> m_WorkingAgents;
    /// <summary>
    /// Kept sorted by AddTask from highest to lowest Priority.
    /// </summary>
    private readonly LinkedList<T> m_WaitingTasks;

    public ZTaskPool()
    {
        m_FreeAgents = new Stack<ITaskAgent<T>>();
        m_WorkingAgents = new LinkedList<ITaskAgent<T>>();
        m_WaitingTasks = new LinkedList<T>();
    }

    /// <summary>
    /// 任务总数
    /// </summary>
    public int TotalAgentCount
    {
        get { return FreeAgentCount + WorkingAgentCount; }
    }

    /// <summary>
    /// 空闲任务总数
    /// </summary>
    public int FreeAgentCount
    {
        get { return m_FreeAgents.Count; }
    }

    /// <summary>
    /// 运行中任务数量
    /// </summary>
    public int WorkingAgentCount
    {
        get { return m_WorkingAgents.Count; }
    }

    /// <summary>
    /// 等待执行任务数量
    /// </summary>
    public int WaitingTaskCount
    {
        get { return m_WaitingTasks.Count; }
    }

    /// <summary>
    /// 获取执行中指定标志的任务
    /// </summary>
    /// <param name="serialId"></param>
    /// <returns></returns>
    public T GetWorkTaskForSerialId(int serialId)
    {
        // The first match wins, and default(T) is returned when nothing matches.
        T ret = default(T);
        for (LinkedListNode<ITaskAgent<T>> current = m_WorkingAgents.First; current != null; current = current.Next)
        {
            T temp = current.Value.Task;
            if (temp.SerialId == serialId)
            {
                ret = current.Value.Task;
                break;
            }
        }

        return ret;
    }

    /// <summary>
    /// 获取等待中指定标志的任务
    /// </summary>
    /// <param name="serialId"></param>
    /// <returns></returns>
    public T GetWaitTaskForSerialId(int serialId)
    {
        T ret = default(T);
        for (LinkedListNode<T> current = m_WaitingTasks.First; current != null; current = current.Next)
        {
            T temp = current.Value;
            if (temp.SerialId == serialId)
            {
                ret = current.Value;
                break;
            }
        }

        return ret;
    }

    /// <summary>
    /// 获取执行中或等待中指定标志的任务
    /// </summary>
    /// <param name="serialId"></param>
    /// <returns></returns>
    public T GetTaskForSerialId(int serialId)
    {
        T ret = default(T);
        // Running tasks are searched first, so a SerialId present in both yields the running one;
        // default(T) from the first search counts as not found.
        ret = GetWorkTaskForSerialId(serialId);
        if (ret == null)
            ret = GetWaitTaskForSerialId(serialId);

        return ret;
    }

    /// <summary>
    /// 获取正在执行中的任务
    /// </summary>
    public List<T> GetWorkIngTaskList()
    {
        // Builds a fresh list on each call, so callers may change it without touching the pool.
        List<T> resultList = new List<T>();
        foreach (ITaskAgent<T> m_WorkingAgent in m_WorkingAgents)
        {
            resultList.Add(m_WorkingAgent.Task);
        }

        return resultList;
    }

    public LinkedList<T> GetWaitTaskList()
    {
        // Returns the live queue, not a copy; adding through it bypasses AddTask's priority order.
        return m_WaitingTasks;
    }

    public T GetWaitOrWorkingTask(TaskDataCompareCallback compareCallback)
    {
        T ret = default(T);
        // A null predicate returns default(T) without searching.
        if (compareCallback != null)
        {
            foreach (T task in GetWorkIngTaskList())
            {
                if (compareCallback(task))
                {
                    ret = task;
                    break;
                }
            }

            if (ret == null)
            {
                foreach (T dialogTask in GetWaitTaskList())
                {
                    if (compareCallback(dialogTask))
                    {
                        ret = dialogTask;
                        break;
                    }
                }
            }
        }

        return ret;
    }

    /// <summary>
    /// 轮询检查
    /// </summary>
    /// <param name="elapseSeconds"></param>
    /// <param name="realElapseSeconds"></param>
    public void Update(float elapseSeconds, float realElapseSeconds)
    {
        // 检查执行状态
        LinkedListNode<ITaskAgent<T>> current = m_WorkingAgents.First;
        while (current != null)
        {
            // A finished task frees its agent: the agent is reset, pushed back and its node
            // unlinked. The following node is read first because Remove detaches current from the
            // list.
            if (current.Value.Task.Done)
            {
                LinkedListNode<ITaskAgent<T>> next = current.Next;
                current.Value.Reset();
                m_FreeAgents.Push(current.Value);
                m_WorkingAgents.Remove(current);
                current = next;
                continue;
            }

            current.Value.Update(elapseSeconds, realElapseSeconds);
            current = current.Next;
        }

        // 检查等待中是否存在可执行状态 & 空闲
        while (FreeAgentCount > 0 && WaitingTaskCount > 0)
        {
            // Free agents take waiting tasks from the head, so higher priority starts first.
            // Agents started here are first ticked on the next Update.
            ITaskAgent<T> agent = m_FreeAgents.Pop();
            LinkedListNode<ITaskAgent<T>> agentNode = m_WorkingAgents.AddLast(agent);
            T task = m_WaitingTasks.First.Value;
            m_WaitingTasks.RemoveFirst();
            agent.Start(task);

            //修复Task直接返回Done情况(Task中有可能会给改变成Done状态，如果在这里做一遍判读可以直接解除状态，当然这种情况不应该出现)
            if (task.Done)
            {
                // Releasing the agent at once lets this while loop hand it the next waiting task
                // in the same call.
                agent.Reset();
                m_FreeAgents.Push(agent);
                m_WorkingAgents.Remove(agentNode);
            }
        }
    }

    /// <summary>
    /// 关闭&清理所有任务
    /// </summary>
    public void Shutdown()
    {
        // Free agents are shut down as they are popped, leaving the stack empty. Running agents
        // are shut down but not moved back, so the pool holds no agents afterwards.
        while (FreeAgentCount > 0)
        {
            m_FreeAgents.Pop().Shutdown();
        }

        foreach (ITaskAgent<T> workingAgent in m_WorkingAgents)
        {
            workingAgent.Shutdown();
        }

        m_WorkingAgents.Clear();
        m_WaitingTasks.Clear();
    }

    /// <summary>
    /// 添加执行器
    /// </summary>
    /// <param name="agent"></param>
    public void AddAgent(ITaskAgent<T> agent)
    {
        if (agent == null)
        {
            throw new Exception("Task agent is invalid.");
        }

        // Initialize runs once here, before the agent can receive any task.
        agent.Initialize();
        m_FreeAgents.Push(agent);
    }

    /// <summary>
    /// 添加任务
    /// </summary>
    /// <param name="task"></param>
    public void AddTask(T task)
    {
        // Walks to the first task with strictly lower priority and inserts before it, so equal
        // priorities keep arrival order. A queue of 5,3,3 plus a 3 gives 5,3,3,3; plus a 4 it
        // gives 5,4,3,3.
        LinkedListNode<T> current = m_WaitingTasks.First;
        while (current != null)
        {
            if (task.Priority > current.Value.Priority)
            {
                break;
            }

            current = current.Next;
        }

        if (current != null)
        {
            m_WaitingTasks.AddBefore(current, task);
        }
        else
        {
            m_WaitingTasks.AddLast(task);
        }
    }

    /// <summary>
    /// 移除任务
    /// </summary>
    /// <param name="serialId"></param>
    /// <returns></returns>
    public T RemoveTask(int serialId)
    {
        // Waiting tasks are checked first, and the loop returns right after Remove, so the
        // enumerator never advances over the changed list.
        foreach (T waitTask in m_WaitingTasks)
        {
            if (waitTask.SerialId == serialId)
            {
                m_WaitingTasks.Remove(waitTask);
                return waitTask;
            }
        }

        foreach (ITaskAgent<T> runningAgent in m_WorkingAgents)
        {
            T task = runningAgent.Task;
            if (task.SerialId == serialId)
            {
                // The agent is reset and returned to the free stack, so this task gets no further
                // Update ticks.
                runningAgent.Reset();
                m_FreeAgents.Push(runningAgent);
                m_WorkingAgents.Remove(runningAgent);
                return runningAgent.Task;
            }
        }


        // default(T) when no task has this SerialId.
        return default(T);
    }

    /// <summary>
    /// 移除所有任务
    /// </summary>
    public void RemoveAllTasks()
    {
        // Waiting tasks are dropped, and running agents are reset and moved to the free stack, so
        // unlike after Shutdown they stay available for new tasks.
        m_WaitingTasks.Clear();
        foreach (ITaskAgent<T> runningAgent in m_WorkingAgents)
        {
            runningAgent.Reset();
            m_FreeAgents.Push(runningAgent);
        }

        m_WorkingAgents.Clear();
    }
}
