namespace ADODB
{
    public class Connection
    {
    }
}
