/*
 * Declares an empty class whose only member is a parameterless constructor.
 */
namespace Lite.Guild
{
    public class GuildCode
    {
        public GuildCode()
        {
        }
    }
}
