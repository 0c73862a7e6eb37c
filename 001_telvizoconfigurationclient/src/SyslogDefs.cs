namespace telvizo.configuration.client
{
    public enum SyslogPriorities
    {
    }

    public enum SyslogFacilities
    {
    }
}
