// Stand-in for Windows' wininet.dll off Windows, where it can't be had: only InternetGetConnectedState, the one
// function NetUtil (003) calls before the cloud is asked. Connected (INTERNET_CONNECTION_LAN) when a network
// interface other than loopback is up and running, as on a PC with a LAN connection.
#include <cstdint>
#include <ifaddrs.h>
#include <net/if.h>
#include <sys/socket.h>

#define EXPORT extern "C" __attribute__((visibility("default")))

EXPORT int32_t InternetGetConnectedState(int32_t* flags, int32_t reserved)
{
    bool connected = false;
    ifaddrs* list = nullptr;
    if (getifaddrs(&list) == 0)
    {
        for (ifaddrs* item = list; item != nullptr; item = item->ifa_next)
        {
            if (item->ifa_addr != nullptr && (item->ifa_addr->sa_family == AF_INET || item->ifa_addr->sa_family == AF_INET6)
                && (item->ifa_flags & IFF_UP) && (item->ifa_flags & IFF_RUNNING) && !(item->ifa_flags & IFF_LOOPBACK))
            {
                connected = true;
            }
        }
        freeifaddrs(list);
    }
    if (flags != nullptr)
    {
        *flags = connected ? 0x02 : 0;
    }
    return connected ? 1 : 0;
}
