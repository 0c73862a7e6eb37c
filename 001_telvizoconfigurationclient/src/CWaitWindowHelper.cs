namespace telvizo.configuration.client
{
    public class CWaitWindowHelper
    {
    }
}
