/*
 * Passes the two arguments to the ascending comparer in swapped order, so ties and every ordering
 * rule are the same as the ascending ones, just reversed.
 */
using System.Collections.Generic;

namespace jalnemex.strategy.contracts.model
{
    /// <summary>
    /// Orders contracts newest first, the reverse of ContractCreatedComparerAscending.
    /// </summary>
    public class ContractCreatedComparerDescending : IComparer<Contract>
    {
        private static ContractCreatedComparerDescending _default;

        public static ContractCreatedComparerDescending Default
        {
            // Created on first access and reused after that.
            get { return _default ?? (_default = new ContractCreatedComparerDescending()); }
        }

        public int Compare(Contract x, Contract y)
        {
            return ContractCreatedComparerAscending.Default.Compare(y, x);
        }
    }
}
