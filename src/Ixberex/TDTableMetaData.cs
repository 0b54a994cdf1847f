namespace Ixberex
{
    /// <summary>
    /// Names a table file (Resources/Table/&lt;tableName&gt;) and the method that parses its bytes.
    /// </summary>
    public class TDTableMetaData
    {
        public delegate void ParseDelegate(byte[] fileData);

        private ParseDelegate m_Parse;
        private string m_TableName;

        public TDTableMetaData(ParseDelegate parse, string tableName)
        {
            m_Parse = parse;
            m_TableName = tableName;
        }

        public string tableName
        {
            get { return m_TableName; }
        }

        public ParseDelegate parse
        {
            get { return m_Parse; }
        }
    }
}
