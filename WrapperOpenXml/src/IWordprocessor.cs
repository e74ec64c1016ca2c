/*
 * Declares an interface with no members, so any class can implement it.
 */
namespace Wrapper.OpenXml
{
    public interface IWordprocessor
    {
    }
}
