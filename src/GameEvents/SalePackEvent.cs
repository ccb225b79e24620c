/*
 * Event types for the sale pack flow: a request to show the dialog carrying a lack-of-currency
 * flag, a buy request carrying a pack id, and notices with no payload for dialog closed, money
 * cost success and state change.
 */
using UnityEngine;

namespace GameEvents
{
    public class SalePackShowDialog : FennoDorEventBase<SalePackShowDialog>
    {
        public bool lackOfCurrency;

        /// <summary>
        /// Takes the instance from the base factory and then fills in the flag; SalePackBuy.Create
        /// follows the same pattern for its id.
        /// </summary>
        public static SalePackShowDialog Create(bool lackOfCurrency)
        {
            SalePackShowDialog evt=FennoDorEventBase<SalePackShowDialog>.Create();
            evt.lackOfCurrency = lackOfCurrency;

            return evt;
        }
    }

    public class SalePackDialogClosed : FennoDorEventBase<SalePackDialogClosed>
    {
        
    }

    public class SalePackBuy : FennoDorEventBase<SalePackBuy>
    {
        public int Id { get; set; }
        public static SalePackBuy Create(int id)
        {
            SalePackBuy evt = FennoDorEventBase<SalePackBuy>.Create();
            evt.Id = id;

            return evt;
        }
    }

    public class SalePackageCostMoneySuccess : FennoDorEventBase<SalePackageCostMoneySuccess>
    {}

    public class SalePackageStateChanged: FennoDorEventBase<SalePackageStateChanged>
    {}

}
