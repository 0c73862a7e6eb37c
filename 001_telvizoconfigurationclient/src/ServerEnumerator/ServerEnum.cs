namespace ServerEnumerator
{
    public struct NETRESOURCE
    {
    }
}
