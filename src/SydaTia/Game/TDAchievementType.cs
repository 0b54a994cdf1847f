/*
 * Holds one achievement-type table row with an id and a process string. GetFieldHeadIndex maps the
 * column headers Id and Process to slots 0 and 1. ReadRow expects filedIndex to translate each
 * column position into those slots.
 */
using System.Collections.Generic;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class TDAchievementType {
	    /// <summary>
	    /// EInt converts to and from int, so id exposes a plain int.
	    /// </summary>
	    private EInt m_Id = (EInt)0;
	    private string m_Process;

	    public void Reset()
	    {
		    
	    }

 
	    public int id
	    {
		    get
		    {
			    return m_Id;
		    }
	    }

	    public string process
	    {
		    get
		    {
			    return m_Process;
		    }
	    }


	    public void ReadRow(DataStreamReader dataR, int[] filedIndex)
        {
		        int index = 0;
	            // MoreFieldOnRow yields the next column index, or -1 at the row end; slots other
	            // than 0 and 1 match no case.
	            while ((index = dataR.MoreFieldOnRow()) != -1)
	            {
		            switch (filedIndex[index])
		            {
		                case 0:
		                    m_Id = dataR.ReadInt();
		                    break;
		                case 1:
		                    m_Process = dataR.ReadString();
		                    break;
		            }

	            }
	    }
		
	    public static Dictionary<string, int> GetFieldHeadIndex ()
        {
		    Dictionary<string, int> headerMapIndex = new Dictionary<string, int> (2);
		                 headerMapIndex.Add ("Id", 0);
		                 headerMapIndex.Add ("Process", 1);
		    return headerMapIndex;
	    }



		
    }
}
