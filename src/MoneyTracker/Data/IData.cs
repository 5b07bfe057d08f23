/*
 * Read-only amount, date and description, with a settable optional category id.
 */
using System;

namespace MoneyTracker.Data
{
    public interface IData
    {
        decimal Amount { get; }

        DateTime Date { get; }

        long? CategoryId { get; set; }

        string Description { get; }
    }
}
