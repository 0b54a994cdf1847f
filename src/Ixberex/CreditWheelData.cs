/*
 * Tracks wheel spins. CalcWheelChance spends chances only when enough remain, so 10 less 3 leaves
 * 7, while a request for 11 fails and changes nothing. ResetWheel refills the chances to 10.
 */
namespace Ixberex
{
	public class CreditWheelData : DataDirtyHandler
	{
		public int chance = 10;
		public int totalWheelCount;

		public bool CalcWheelChance (int count)
		{
			if(count < 0 ||
				(chance - count) < 0)
			{
				return false;
			}
			chance -= count;
			totalWheelCount += count;
			SetDataDirty ();
			return true;
		}

		public void ResetWheel()
		{
			chance = 10;
			SetDataDirty ();
		}
	}
}
