/*
 * Tracks progress on one credit task: a current count toward a goal, a completed flag and a
 * rewarded flag set when the reward is taken. Changes mark the record dirty, and progress that
 * leaves a task completed but unrewarded raises the red-point event.
 */
namespace Ixberex
{
	public class CreditTaskRecorder : DataDirtyHandler
	{
		public int id;
		public string portId = "";
		public int current;

		public int goal;

		public int ptNum = -1;

		public bool completed;
		public bool rewarded;

		protected CreditTaskHandler m_Handler;

		public CreditTaskHandler GetHandler ()
		{
			return m_Handler;
		}

		public virtual string GetDes ()
		{
			return "";
		}

		public virtual int GetPtNum ()
		{
			return ptNum;
		}

		public virtual void ResetData ()
		{
			rewarded = completed = false;
			current = 0;
			SetDataDirty ();
		}

		public virtual float GetCurProgress ()
		{
			// With goal 0, the float division gives infinity or NaN instead of throwing.
			return current * 1f / goal;
		}

		public virtual void AddCurrent (int val)
		{
			if(val != 0)
			{
				current += val;
			
				// Once completed, a later negative value does not clear the flag. Current 3 plus 2
				// with goal 5 completes the task.
				if(!completed && current >= goal)
				{
					completed = true;
				}
				CheckTaskState ();
				SetDataDirty ();
			}
		}

		public virtual void Complete()
		{
			current = goal;
			completed = true;
			SetDataDirty ();
		}

		public virtual bool GetReward()
		{
			// Rewarding needs only the completed flag, so calling this again on a rewarded task
			// succeeds again and resends the event.
			if(!completed)
			{
				return false;
			}
			rewarded = true;
			TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditTaskRewardVerified);
			SetDataDirty ();
			return true;
		}

		public virtual void RequestReward()
		{
			if(!completed)
			{
				return;
			}
			TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditTaskRewardGet,portId);
		}

		public virtual void UpdatePt(int pt)
		{
			ptNum = pt;
			SetDataDirty ();
		}

		public virtual CreditTaskType GetTaskType()
		{
			return CreditTaskType.None;
		}
			
		public void CheckTaskState()
		{
			if(completed && !rewarded)
			{
				TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditTaskRedPoint, true);
			}
		}

	}
}
