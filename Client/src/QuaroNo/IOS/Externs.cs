/*
 * Declares an empty class in the QuaroNo.IOS namespace with no members.
 */
using QuaroNo;
using QuaroNo.IOS;

namespace QuaroNo.IOS
{
    class Externs
    {
    }
}
