/*
 * On each tick, this either picks the first waiting guide whose triggers are all ready, or drives
 * the running guide's current step. A step has three states: waiting (TryStartStep polls until
 * every finder parameter resolves), started (its commands run), and finished (EndStep ends the
 * commands and moves to the next step). Trigger reports only mark a trigger as ready, so readiness
 * is checked on the tick and not inside the callback. After a guide starts and after each step
 * ends, progress is saved as "guideId|stepsDone". A guide saved this way resumes at that step on
 * the next awake, without its triggers being made again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Runs the guides of the guide table one at a time: a guide starts when all its triggers are
    /// ready and runs its steps in step order. A step starts once every node its params name is
    /// found, makes its commands by class name and ends at the first FinishStep of any of them.
    /// The finished guides and the running guide's steps done are kept in PlayerPrefs.
    /// Row format: class names split by ';', their param lists split by ';' in the same order,
    /// params split by ','; "X:arg" becomes a finder when XFinder is an IUINodeFinder, any other
    /// param stays a string.
    /// </summary>
    public class GuideModule : AbstractModule
    {
        /// <summary>
        /// Holds the ids of finished guides, joined by commas.
        /// </summary>
        private const string KEY_FINISH = "guide_finish";
        /// <summary>
        /// Holds "guideId|stepsDone" for the running guide; it is deleted when that guide finishes.
        /// </summary>
        private const string KEY_STEP = "guide_step";

        private List<TDGuide> m_WaitGuides = new List<TDGuide>();
        private Dictionary<int, List<ITrigger>> m_Triggers = new Dictionary<int, List<ITrigger>>();
        /// <summary>
        /// Triggers that reported ready through the listener. A trigger's mark is dropped when its
        /// guide starts.
        /// </summary>
        private HashSet<ITrigger> m_ReadyTriggers = new HashSet<ITrigger>();

        private TDGuide m_CurGuide;
        private List<TDGuideStep> m_CurSteps;
        /// <summary>
        /// This is both the number of finished steps and the index of the step to run next.
        /// </summary>
        private int m_StepDone;
        /// <summary>
        /// Parsed once per step and kept while TryStartStep waits on later ticks, so the finders
        /// are not rebuilt each tick; null means the current step has not been parsed yet.
        /// </summary>
        private List<object[]> m_StepParams;
        private List<AbstractGuideCommand> m_Commands = new List<AbstractGuideCommand>();
        private bool m_IsStepStart;
        private bool m_IsStepFinish;

        /// <summary>
        /// Returns true only when every guide id in the table is in the finished list; an empty
        /// table also gives true.
        /// </summary>
        public static bool GuideIsFinish()
        {
            List<int> finish = LoadFinishGuides();
            foreach (TDGuide guide in TDGuideTable.dataList)
            {
                if (!finish.Contains(guide.id))
                {
                    return false;
                }
            }
            return true;
        }

        protected override void OnComAwake()
        {
            List<int> finish = LoadFinishGuides();
            // Anything other than exactly two parts, including the empty default that splits into
            // one, is treated as no saved step; "7|2" resumes guide 7 with two steps done.
            string[] step = PlayerPrefs.GetString(KEY_STEP, "").Split('|');
            int stepGuide = step.Length == 2 ? int.Parse(step[0]) : -1;
            foreach (TDGuide guide in TDGuideTable.dataList)
            {
                if (finish.Contains(guide.id))
                {
                    continue;
                }
                if (guide.id == stepGuide && m_CurGuide == null)
                {
                    BeginGuide(guide, int.Parse(step[1]));
                    continue;
                }
                List<string> names = SplitNames(guide.trigger);
                // The list is padded to one entry per name, so param[i] below always exists.
                List<object[]> param = ParseParams(guide.triggerParam, names.Count);
                List<ITrigger> triggers = new List<ITrigger>();
                for (int i = 0; i < names.Count; ++i)
                {
                    ITrigger trigger = Create<ITrigger>(names[i]);
                    // A name that cannot be made is skipped; if all of them fail, the list is
                    // empty and IsGuideReady accepts the guide at once.
                    if (trigger == null)
                    {
                        continue;
                    }
                    // Parameters are set before Start, so a trigger may report ready from inside
                    // Start.
                    trigger.SetParam(param[i]);
                    triggers.Add(trigger);
                    trigger.Start(OnTriggerReport);
                }
                m_Triggers[guide.id] = triggers;
                m_WaitGuides.Add(guide);
            }
        }

        public override void OnComUpdate(float dt)
        {
            if (m_CurGuide == null)
            {
                // Find returns the first ready guide in table order.
                TDGuide guide = m_WaitGuides.Find(IsGuideReady);
                if (guide == null)
                {
                    return;
                }
                m_WaitGuides.Remove(guide);
                // Only the started guide's triggers are stopped; the triggers of other waiting
                // guides keep running.
                foreach (ITrigger trigger in m_Triggers[guide.id])
                {
                    trigger.Stop();
                    m_ReadyTriggers.Remove(trigger);
                }
                m_Triggers.Remove(guide.id);
                BeginGuide(guide, 0);
                SaveStep();
            }

            // A guide that has just begun falls through to TryStartStep on the same tick.
            if (m_IsStepFinish)
            {
                EndStep();
            }
            else if (!m_IsStepStart)
            {
                TryStartStep();
            }
        }

        private void OnTriggerReport(bool ready, ITrigger trigger)
        {
            if (ready)
            {
                m_ReadyTriggers.Add(trigger);
            }
        }

        private bool IsGuideReady(TDGuide guide)
        {
            foreach (ITrigger trigger in m_Triggers[guide.id])
            {
                if (!trigger.isReady && !m_ReadyTriggers.Contains(trigger))
                {
                    return false;
                }
            }
            return true;
        }

        private void BeginGuide(TDGuide guide, int stepDone)
        {
            Log.i(string.Format("Guide {0} begin at step {1}", guide.id, stepDone));
            m_CurGuide = guide;
            m_CurSteps = TDGuideStepTable.GetGuideSteps(guide.id) ?? new List<TDGuideStep>();
            m_StepDone = stepDone;
        }

        private void TryStartStep()
        {
            // A guide with no steps, or one resumed past its last step, finishes here.
            if (m_StepDone >= m_CurSteps.Count)
            {
                FinishGuide();
                return;
            }
            TDGuideStep step = m_CurSteps[m_StepDone];
            List<string> names = SplitNames(step.command);
            if (m_StepParams == null)
            {
                m_StepParams = ParseParams(step.commandParam, names.Count);
            }
            // Every finder in every command's parameters must find its node. Returning early
            // leaves the step unstarted, so the check repeats next tick.
            foreach (object[] param in m_StepParams)
            {
                foreach (object p in param)
                {
                    IUINodeFinder finder = p as IUINodeFinder;
                    if (finder != null && finder.FindNode() == null)
                    {
                        return;
                    }
                }
            }

            Log.i(string.Format("Guide {0} step {1} start", m_CurGuide.id, step.id));
            // The same index i picks a name and its parameter list, so a skipped name does not
            // shift the lists of the names that follow it.
            for (int i = 0; i < names.Count; ++i)
            {
                AbstractGuideCommand command = Create<AbstractGuideCommand>(names[i]);
                if (command != null)
                {
                    command.SetParam(m_StepParams[i]);
                    m_Commands.Add(command);
                }
            }
            m_IsStepStart = true;
            // A step with no command that could be made is marked finished and ends on the next
            // tick.
            m_IsStepFinish = m_Commands.Count == 0;
            // A command that finishes during StartCommand only sets the flag; EndStep runs on the
            // next tick.
            foreach (AbstractGuideCommand command in m_Commands.ToArray())
            {
                command.StartCommand(OnCommandFinish);
            }
        }

        private void OnCommandFinish(AbstractGuideCommand command)
        {
            // The first command to finish ends the whole step; EndStep then ends the others.
            m_IsStepFinish = true;
        }

        private void EndStep()
        {
            // Every command is ended with FinishCommand(false), in reverse order of creation,
            // including the one that reported finishing.
            for (int i = m_Commands.Count - 1; i >= 0; --i)
            {
                m_Commands[i].FinishCommand(false);
            }
            m_Commands.Clear();
            // Clearing the parameters makes the next step parse its own.
            m_StepParams = null;
            m_IsStepStart = false;
            m_IsStepFinish = false;
            ++m_StepDone;
            // The new step count is saved before FinishGuide, which then deletes the step record
            // if this was the last step.
            SaveStep();
            if (m_StepDone >= m_CurSteps.Count)
            {
                FinishGuide();
            }
        }

        private void FinishGuide()
        {
            Log.i(string.Format("Guide {0} finish", m_CurGuide.id));
            List<int> finish = LoadFinishGuides();
            finish.Add(m_CurGuide.id);
            PlayerPrefs.SetString(KEY_FINISH, string.Join(",", finish));
            PlayerPrefs.DeleteKey(KEY_STEP);
            // With no current guide, the next tick can start another waiting guide.
            m_CurGuide = null;
        }

        private void SaveStep()
        {
            PlayerPrefs.SetString(KEY_STEP, string.Format("{0}|{1}", m_CurGuide.id, m_StepDone));
        }

        private static List<int> LoadFinishGuides()
        {
            List<int> finish = new List<int>();
            // Splitting the empty default gives one empty entry, which is skipped, so nothing
            // saved gives an empty list.
            foreach (string id in PlayerPrefs.GetString(KEY_FINISH, "").Split(','))
            {
                if (id.Length > 0)
                {
                    finish.Add(int.Parse(id));
                }
            }
            return finish;
        }

        private static List<string> SplitNames(string text)
        {
            List<string> names = new List<string>();
            if (!string.IsNullOrEmpty(text))
            {
                foreach (string name in text.Split(';'))
                {
                    // Names are trimmed, so "A; B" gives "A" and "B"; an empty entry stays "" and
                    // fails in Create with a log.
                    names.Add(name.Trim());
                }
            }
            return names;
        }

        /// <summary>
        /// Missing groups become empty parameter lists, and extra groups are ignored. With
        /// "Btn:Start,3;" and count 3, the result is [finder-or-"Btn:Start", "3"], [], [].
        /// </summary>
        private static List<object[]> ParseParams(string text, int count)
        {
            string[] groups = string.IsNullOrEmpty(text) ? new string[0] : text.Split(';');
            List<object[]> list = new List<object[]>();
            for (int i = 0; i < count; ++i)
            {
                string group = i < groups.Length ? groups[i].Trim() : "";
                string[] items = group.Length > 0 ? group.Split(',') : new string[0];
                object[] param = new object[items.Length];
                for (int j = 0; j < items.Length; ++j)
                {
                    param[j] = ParseParam(items[j].Trim());
                }
                list.Add(param);
            }
            return list;
        }

        private static object ParseParam(string text)
        {
            int pos = text.IndexOf(':');
            // Only the first colon splits the text, and a leading colon keeps the whole text as a
            // string. "Btn:Main/Start" looks up BtnFinder and passes "Main/Start" to a constructor
            // that takes one string.
            if (pos > 0)
            {
                Type type = CustomExtensions.FindType(text.Substring(0, pos) + "Finder");
                if (type != null && typeof(IUINodeFinder).IsAssignableFrom(type))
                {
                    return Activator.CreateInstance(type, text.Substring(pos + 1));
                }
            }
            return text;
        }

        private static T Create<T>(string name) where T : class
        {
            Type type = CustomExtensions.FindType(name);
            // An unknown, abstract or wrongly typed class is logged and gives null, which the
            // callers skip.
            if (type == null || type.IsAbstract || !typeof(T).IsAssignableFrom(type))
            {
                Log.e("Guide: no " + typeof(T).Name + " named " + name);
                return null;
            }
            return Activator.CreateInstance(type) as T;
        }
    }
}
