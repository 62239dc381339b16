/*
 * Enumerates insert, update and delete as the kinds of data operation.
 */
namespace PelriBex.Navitir.Device.DataBase.DAO
{
    internal enum OptionType
    {
        Insert = 0,

        Update = 1,

        Delete = 2
    }
}
