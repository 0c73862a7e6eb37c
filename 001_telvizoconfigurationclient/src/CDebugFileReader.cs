namespace telvizo.configuration.client
{
    public class CDebugEntry
    {
    }

    public class CDebugFileReader
    {
    }
}
