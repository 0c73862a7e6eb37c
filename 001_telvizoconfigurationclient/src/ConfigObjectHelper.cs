namespace telvizo.configuration.client
{
    public class ConfigObjectHelper
    {
    }
}
