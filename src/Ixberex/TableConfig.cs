namespace Ixberex
{
    /// <summary>
    /// The tables TableMgr reads: preLoadTableArray at the start, delayLoadTableArray later.
    /// TableModule fills both before PreReadAll starts.
    /// </summary>
    public static class TableConfig
    {
        public static TDTableMetaData[] preLoadTableArray;
        public static TDTableMetaData[] delayLoadTableArray;
    }
}
