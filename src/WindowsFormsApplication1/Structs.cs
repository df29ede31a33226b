namespace WindowsFormsApplication1
{
    // One entry of a string table, as the chooser lists it.
    public struct SkyrimStringIndex
    {
        public uint indexNumber;
        public string textData;
    }

    // One cell copied from the chooser for the main grid's Paste.
    public struct CopyData
    {
        public int row;
        public int column;
        public string data;
    }
}
