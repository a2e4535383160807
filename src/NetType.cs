/*
 * Lists the network reachability states: none, mobile data or wifi.
 */
namespace BraraNex
{
    public enum NetType
    {
        NotReachable,
        Signal_2G_3G_4G,
        wifi,
    }
}
