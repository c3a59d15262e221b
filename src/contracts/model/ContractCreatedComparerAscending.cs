using System.Collections.Generic;

namespace jalnemex.strategy.contracts.model
{
    /// <summary>
    /// Orders contracts oldest first by Created; contracts created at the same moment keep their
    /// ID order.
    /// </summary>
    public class ContractCreatedComparerAscending : IComparer<Contract>
    {
        private static ContractCreatedComparerAscending _default;

        public static ContractCreatedComparerAscending Default
        {
            get { return _default ?? (_default = new ContractCreatedComparerAscending()); }
        }

        public int Compare(Contract x, Contract y)
        {
            int result = x.Created.CompareTo(y.Created);
            if (result != 0)
            {
                return result;
            }
            return x.ID.CompareTo(y.ID);
        }
    }
}
