// Stand-in for Windows' wininet.dll (not on Linux): only InternetGetConnectedState, which 003's NetUtil.CheckConnection
// calls. It answers from the machine's interfaces: connected (LAN) when an interface with an address is up and
// running; the loopback counts, since the cloud and every other service here are reached on 127.0.0.1.
#include <ifaddrs.h>
#include <net/if.h>

#define EXPORT extern "C" __attribute__((visibility("default")))

static const int INTERNET_CONNECTION_LAN = 0x02;

EXPORT int InternetGetConnectedState(int* connectionState, int reserved)
{
    struct ifaddrs* list = nullptr;
    int connected = 0;
    if (getifaddrs(&list) == 0)
    {
        for (struct ifaddrs* item = list; item != nullptr; item = item->ifa_next)
        {
            if (item->ifa_addr != nullptr && (item->ifa_flags & IFF_UP) && (item->ifa_flags & IFF_RUNNING))
            {
                connected = 1;
                break;
            }
        }
        freeifaddrs(list);
    }
    if (connectionState != nullptr)
    {
        *connectionState = connected ? INTERNET_CONNECTION_LAN : 0;
    }
    return connected;
}
