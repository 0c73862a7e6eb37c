namespace telvizo.configuration.client
{
    /// <summary>
    /// How the network discovery wizard finds hosts: browsing the Windows network's domains or
    /// pinging an IP range.
    /// </summary>
    public enum DiscoverMethod
    {
        METHOD_WINNET = 0,
        METHOD_IPRANGE = 1
    }
}
