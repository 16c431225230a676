namespace Telmetec
{
    public static class Program
    {
        // Called when the main form closes
        public static void Close_Program()
        {
            Globals.My.myOleDB.CloseDB();
        }
    }
}
