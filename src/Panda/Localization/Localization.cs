/*
 * Declares an empty class with no fields or methods.
 */
namespace Panda.Localization
{
    public class Localization
    {
    }
}
