/*
 * Holds one service-line adjustment, with group and reason codes and an optional amount and
 * quantity, filled by PaymentAdjustments.ParseServiceLinePaymentAdjustment.
 */
using System;

namespace Calvirix.Hipaa.Data{
    public class ServiceLinePmtAdjustment{
        public int Id      { get; set; }
        public String GroupCode    { get; set; }
        public String ReasonCode   { get; set; }
        public Decimal? Amount     { get; set; }
        public Decimal? Quantity   { get; set; }
    }
}
