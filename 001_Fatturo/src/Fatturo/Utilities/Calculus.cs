/*
 * Computes invoice and quote money amounts in place: each line's TotalPrice, then the net total,
 * VAT total, insurance amount and withholding amount, and finally the document total and payable
 * total. Every method that writes a document-level amount then calls TotalsSum, so TotalDocument
 * and Total follow the amounts stored on the document at that moment. Line totals must be computed
 * first, because every other method reads TotalPrice. Insurance and withholding percentages come
 * from the main user held by the view model. Any exception is shown in a DevExpress error box
 * instead of being thrown, and assignments already made stay in place.
 */
using System;
using DevExpress.Xpf.Core;
using Fatturo.Models;
using Fatturo.ViewModel;

namespace Fatturo.Utilities
{
    /// <summary>
    /// Fills in line and document totals of an Invoice or Quote in place. The running sums are
    /// fields shared by both overloads; CalculateAllRows starts them again from zero.
    /// </summary>
    public class Calculus
    {
        readonly DataClass ctx;
        /// <summary>
        /// Set by CalculateExpenses (zero without a VAT rate on expenses); CalculateAllRows adds
        /// whatever value it holds at that moment.
        /// </summary>
        private decimal vatOnExpenses;
        /// <summary>
        /// tempNetTotal and tempIvaPrice are reset and summed by CalculateAllRows.
        /// </summary>
        private decimal tempNetTotal;
        private decimal tempIvaPrice;
        readonly UserViewModel _userViewModel;
        /// <summary>
        /// The main user is read through this view model at each calculation, so ratio changes take
        /// effect on the next call rather than being captured here.
        /// </summary>
        public Calculus(UserViewModel userViewModel)
        {
            _userViewModel = userViewModel;
            ctx = new DataClass();
        }

        /// <summary>
        /// Sets each line's TotalPrice to Quantity times ElementPrice, with no discount. Totals are
        /// not recomputed here; CalculateAllRows reads the new TotalPrice values.
        /// </summary>
        public void CalculateSingleLineTotal(Invoice invoice)
        {
            try
            {
                for (int c = 0; c < invoice.InvoiceLines.Count; c++)
                {
                    invoice.InvoiceLines[c].TotalPrice = (Convert.ToDecimal(invoice.InvoiceLines[c].Quantity)
                                                         * (invoice.InvoiceLines[c].ElementPrice));
                }
            }
            catch (Exception ex)
            {
                DXMessageBox.Show(ex.Message, "Fatturo", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        public void CalculateSingleLineTotal(Quote cQuote)
        {
            try
            {
                for (int c = 0; c < cQuote.QuoteLines.Count; c++)
                {
                    // Discount is a percentage of the unit price, taken off before multiplying by
                    // quantity: price 50, discount 10 and quantity 3 give a discount of 5 and a
                    // TotalPrice of 3 × 45 = 135.
                    decimal tempDiscount = (cQuote.QuoteLines[c].ElementPrice *
                                            Convert.ToDecimal(cQuote.QuoteLines[c].Discount)) / 100;
                    cQuote.QuoteLines[c].TotalPrice = (Convert.ToDecimal(cQuote.QuoteLines[c].Quantity) *
                                                       (cQuote.QuoteLines[c].ElementPrice - tempDiscount));
                }
            }
            catch (Exception ex)
            {
                DXMessageBox.Show(ex.Message, "Fatturo", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        public void CalculateAllRows(Invoice invoice)
        {
            // Percentages from the main user are divided by this to become fractions.
            var multiplier = 100.00m;
            try
            {
                // Starting from zero keeps a second call from adding to the first call's sums.
                // CalculateExpenses later reuses these two sums.
                tempNetTotal = 0;
                tempIvaPrice = 0;

                for (int countInvoice = 0; countInvoice < invoice.InvoiceLines.Count; countInvoice++)
                {
                    // A line with no VAT has a zero rate.
                    decimal ivaPrice = 0.0m;
                    // The net sum takes each line's TotalPrice as is; the insurance contribution
                    // only enters the VAT base below.
                    tempNetTotal += invoice.InvoiceLines[countInvoice].TotalPrice;
                    if (invoice.InvoiceLines[countInvoice].VAT != null)
                    {
                        // VAT is stored as a percentage, so 22 becomes 0.22.
                        ivaPrice = ((decimal)invoice.InvoiceLines[countInvoice].VAT.Value) / 100;
                    }
                    
                    decimal insurancePrice = 0;

                
                    if (invoice.InvoiceLines[countInvoice].Insurance)
                    {
                       
                        // Insurance on a flagged line is TotalPrice × InsuranceRatioTotal/100 ×
                        // InsuranceRatio/100. With TotalPrice 1000, InsuranceRatioTotal 100 and
                        // InsuranceRatio 4, finalPrice is 1000 and insurancePrice is 40.
                        decimal finalPrice = (Convert.ToDecimal(invoice.InvoiceLines[countInvoice].TotalPrice)
                        * ( Convert.ToDecimal(_userViewModel.MainUser.InsuranceRatioTotal / multiplier)));

                        insurancePrice = Convert.ToDecimal(finalPrice*
                                                           Convert.ToDecimal(_userViewModel.MainUser.InsuranceRatio / multiplier));

                        
                    }

                    // VAT is charged on the line plus its insurance: at a rate of 22 the example
                    // above gives 0.22 × 1040 = 228.80.
                    var tempNetPrice = ivaPrice* (invoice.InvoiceLines[countInvoice].TotalPrice + insurancePrice);

                    tempIvaPrice += tempNetPrice;
                }
                
                // Expenses enter the net total without VAT. Their VAT comes from vatOnExpenses as
                // left by the last CalculateExpenses call, and is zero if none has run.
                invoice.NetTotal = tempNetTotal + invoice.ExpensesAmount;
                invoice.VATTotal = tempIvaPrice + vatOnExpenses;
                // Recomputes TotalDocument and Total, which also pick up InsuranceAmount and
                // HoldingAmount from the separate insurance and holding calculations.
                TotalsSum(invoice);
            }
            catch (Exception ex)
            {
                DXMessageBox.Show(ex.Message, "Fatturo", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Same rules as the invoice overload, in the same shared sums.
        /// </summary>
        public void CalculateAllRows(Quote cQuote)
        {
            var multiplier = 100.00m;
            try
            {
                tempNetTotal = 0;
                tempIvaPrice = 0;

                for (int countQuote = 0; countQuote < cQuote.QuoteLines.Count; countQuote++)
                {
                    decimal ivaPrice = 0.0m;
                    tempNetTotal += cQuote.QuoteLines[countQuote].TotalPrice;
                    if (cQuote.QuoteLines[countQuote].VAT != null)
                    {
                        ivaPrice = ((decimal) cQuote.QuoteLines[countQuote].VAT.Value)/100;
                    }
                    
                    decimal insurancePrice = 0;

                
                    if (cQuote.QuoteLines[countQuote].Insurance)
                    {
                       
                        decimal finalPrice = (Convert.ToDecimal(cQuote.QuoteLines[countQuote].TotalPrice)
                        * ( Convert.ToDecimal(_userViewModel.MainUser.InsuranceRatioTotal / multiplier)));

                        insurancePrice = Convert.ToDecimal(finalPrice*
                                                           Convert.ToDecimal(_userViewModel.MainUser.InsuranceRatio / multiplier));

                        
                    }

                    var tempNetPrice = ivaPrice * (cQuote.QuoteLines[countQuote].TotalPrice + insurancePrice);

                    tempIvaPrice += tempNetPrice;
                }

                cQuote.NetTotal = tempNetTotal + cQuote.ExpensesAmount;
                cQuote.VATTotal = tempIvaPrice + vatOnExpenses;
                TotalsSum(cQuote);
            }
            catch (Exception ex)
            {
                DXMessageBox.Show(ex.Message, "Fatturo", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Reuses the sums from the last CalculateAllRows, so that method must run first. With no
        /// VAT rate on expenses, the expenses VAT is zero and the totals are left as they are.
        /// </summary>
        public void CalculateExpenses(Invoice invoice)
        {
            try
            {
                // Cleared first, so a document whose expenses VAT rate was removed stops carrying
                // the previous VAT into later CalculateAllRows calls.
                vatOnExpenses = 0;
                if (invoice.VATOnExpenses != null)
                {
                    // A rate of 22 on expenses of 100 gives vatOnExpenses 22. Net and VAT totals
                    // are then rebuilt from the stored line sums plus the expenses.
                    decimal vatTemp = ((decimal)invoice.VATOnExpenses.Value)/100;
                    vatOnExpenses = (vatTemp * invoice.ExpensesAmount);
                    invoice.NetTotal = (tempNetTotal + invoice.ExpensesAmount);
                    invoice.VATTotal = (tempIvaPrice + vatOnExpenses);
                    TotalsSum(invoice);
                }
            }
            catch (Exception ex)
            {
                DXMessageBox.Show(ex.Message, "Fatturo", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        public void CalculateExpenses(Quote cQuote)
        {
            try
            {
                // The vatOnExpenses field is shared by both document kinds, so the last call on
                // either one decides what the next CalculateAllRows adds.
                vatOnExpenses = 0;
                if (cQuote.VATOnExpenses != null)
                {
                    decimal vatTemp = ((decimal)cQuote.VATOnExpenses.Value) / 100;
                    vatOnExpenses = (vatTemp * cQuote.ExpensesAmount);
                    cQuote.NetTotal = (tempNetTotal + cQuote.ExpensesAmount);
                    cQuote.VATTotal = (tempIvaPrice + vatOnExpenses);
                    TotalsSum(cQuote);
                }
            }
            catch (Exception ex)
            {
                DXMessageBox.Show(ex.Message, "Fatturo", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Sums each flagged line's TotalPrice × InsuranceRatioTotal/multiplier ×
        /// InsuranceRatio/100 into InsuranceAmount. An empty or unflagged line list gives zero.
        /// </summary>
        public void CalculateInsurance(Invoice invoice)
        {
            int multiplier = 100;
            try
            {
                decimal insTotal = 0;
                decimal finalPrice = 0;

                for (int countInvoice = 0; countInvoice < invoice.InvoiceLines.Count; countInvoice++)
                {
                    decimal insuranceRatio = Convert.ToDecimal(_userViewModel.MainUser.InsuranceRatio);
                    
                    if (invoice.InvoiceLines[countInvoice].Insurance)
                    {
                        finalPrice = (Convert.ToDecimal(invoice.InvoiceLines[countInvoice].TotalPrice)
                        * (Convert.ToDecimal(_userViewModel.MainUser.InsuranceRatioTotal/multiplier)));
                        
                        insTotal += finalPrice*(insuranceRatio/100);
                    }

                }

                // Overwritten rather than added to, so repeated calls give the same amount.
                // TotalsSum then adds it to TotalDocument.
                invoice.InsuranceAmount = insTotal;
                TotalsSum(invoice);
            }
            catch (Exception ex)
            {
                DXMessageBox.Show(ex.Message, "Fatturo", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        public void CalculateInsurance(Quote cQuote)
        {
            int multiplier = 100;
            try
            {
                decimal insTotal = 0;
                decimal finalPrice = 0;

                for (int countQuote = 0; countQuote < cQuote.QuoteLines.Count; countQuote++)
                {
                    decimal insuranceRatio = Convert.ToDecimal(_userViewModel.MainUser.InsuranceRatio);

                    if (cQuote.QuoteLines[countQuote].Insurance)
                    {
                        finalPrice = (Convert.ToDecimal(cQuote.QuoteLines[countQuote].TotalPrice)
                        * ( Convert.ToDecimal(_userViewModel.MainUser.InsuranceRatioTotal / multiplier)));

                        insTotal += (finalPrice * (insuranceRatio / 100));
                        
                    }

                }

                cQuote.InsuranceAmount = insTotal;
                TotalsSum(cQuote);
            }
            catch (Exception ex)
            {
                DXMessageBox.Show(ex.Message, "Fatturo", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Computes the withholding over lines flagged Holding into HoldingAmount. The amount is
        /// stored regardless of the document's own Holding flag, which only TotalsSum checks.
        /// </summary>
        public void CalculateHolding(Invoice invoice)
        {
            try
            {
                
                decimal holdingTotal = 0;

                for (int countInvoice = 0; countInvoice < invoice.InvoiceLines.Count; countInvoice++)
                {
                    if (invoice.InvoiceLines[countInvoice].Holding)
                    {
                        decimal holdingRatio = Convert.ToDecimal(_userViewModel.MainUser.HoldingRatio);
                        decimal holdingRatioTemp = Convert.ToDecimal(_userViewModel.MainUser.HoldingRatioTotal);
                        decimal holdingR = holdingRatio / 100;
                        // HoldingRatio 20 and HoldingRatioTotal 100 on a TotalPrice of 1000 give
                        // holdingTemp 1000 and a withholding of 0.20 × 1000 = 200.
                        decimal holdingTemp = (holdingRatioTemp / 100) * (invoice.InvoiceLines[countInvoice].TotalPrice);

                        holdingTotal += holdingR * holdingTemp;

                    }

                }

                invoice.HoldingAmount = holdingTotal;
                TotalsSum(invoice);
            }
            catch (Exception ex)
            {
                DXMessageBox.Show(ex.Message, "Fatturo", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Same steps as the invoice overload, applied to quote lines.
        /// </summary>
        public void CalculateHolding(Quote cQuote)
        {
            try
            {

                decimal holdingTotal = 0;

                for (int countQuote = 0; countQuote < cQuote.QuoteLines.Count; countQuote++)
                {
                    if (cQuote.QuoteLines[countQuote].Holding)
                    {
                        decimal holdingRatio = Convert.ToDecimal(_userViewModel.MainUser.HoldingRatio);
                        decimal holdingRatioTemp = Convert.ToDecimal(_userViewModel.MainUser.HoldingRatioTotal);
                        decimal holdingR = holdingRatio/100;
                        decimal holdingTemp = (holdingRatioTemp/100)*(cQuote.QuoteLines[countQuote].TotalPrice);
                            
                        holdingTotal += holdingR*holdingTemp;

                    }

                }

                cQuote.HoldingAmount = holdingTotal;
                TotalsSum(cQuote);
            }
            catch (Exception ex)
            {
                DXMessageBox.Show(ex.Message, "Fatturo", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        public void TotalsSum(Invoice invoice)
        {
            try
            {
                // Net here already includes expenses: 228.80 VAT + 1000 net + 40 insurance gives
                // 1268.80, and with Holding set and HoldingAmount 200, Total is 1068.80.
                invoice.TotalDocument = invoice.VATTotal + invoice.NetTotal + invoice.InsuranceAmount;
                // With Holding set, the withholding is deducted from the document total; otherwise
                // the total is the document total.
                if (invoice.Holding)
                {
                    invoice.Total = invoice.TotalDocument - Convert.ToDecimal(invoice.HoldingAmount);
                }
                else
                {
                    invoice.Total = invoice.TotalDocument;
                }
            }
            catch (Exception ex)
            {
                DXMessageBox.Show(ex.Message, "Fatturo", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Same rule as the invoice overload, applied to quotes.
        /// </summary>
        public void TotalsSum(Quote cQuote)
        {
            try
            {
                cQuote.TotalDocument = cQuote.VATTotal + cQuote.NetTotal + cQuote.InsuranceAmount;
                if (cQuote.Holding)
                {
                    cQuote.Total = cQuote.TotalDocument - Convert.ToDecimal(cQuote.HoldingAmount);
                }
                else
                {
                    cQuote.Total = cQuote.TotalDocument;
                }
            }
            catch (Exception ex)
            {
                DXMessageBox.Show(ex.Message, "Fatturo", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }
    }
}
