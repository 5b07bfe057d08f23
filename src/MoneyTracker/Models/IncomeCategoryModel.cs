/*
 * Adds no members to CategoryModelBase; everything it has comes from that base class.
 */
using MoneyTracker.Infrastructure;


namespace MoneyTracker.Models
{
    public class IncomeCategoryModel : CategoryModelBase
    {
    }
}
