// Stand-in for Windows' wininet.dll off Windows: only InternetGetConnectedState, which 003's NetUtil.CheckConnection
// calls before each cloud request. It reports the machine connected (INTERNET_CONNECTION_LAN) when a network
// interface with an IPv4 address is up, as Windows does for a LAN; the cloud here is reached on 127.0.0.1, so the
// loopback interface counts.
#include <ifaddrs.h>
#include <net/if.h>
#include <sys/socket.h>

extern "C" int InternetGetConnectedState(int* flags, int reserved)
{
    (void)reserved;
    const int INTERNET_CONNECTION_LAN = 0x02;
    struct ifaddrs* list = nullptr;
    int connected = 0;
    if (getifaddrs(&list) == 0)
    {
        for (struct ifaddrs* a = list; a != nullptr; a = a->ifa_next)
        {
            if (a->ifa_addr != nullptr && a->ifa_addr->sa_family == AF_INET && (a->ifa_flags & IFF_UP))
            {
                connected = 1;
                break;
            }
        }
        freeifaddrs(list);
    }
    if (flags != nullptr)
    {
        *flags = connected ? INTERNET_CONNECTION_LAN : 0;
    }
    return connected;
}
