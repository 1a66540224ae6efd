using System;
using DevExpress.Xpf.Core;
using Fatturo.Models;
using Fatturo.ViewModel;

namespace Fatturo.Utilities
{
    /// <summary>
    /// Fills in line and document totals of an Invoice or Quote in place. The running sums are
    /// fields shared by both overloads, so invoice and quote calls on one instance feed each other.
    /// </summary>
    public class Calculus
    {
        readonly DataClass ctx;
        /// <summary>
        /// Zero until CalculateExpenses runs with a VAT rate; CalculateAllRows adds whatever value
        /// it holds at that moment.
        /// </summary>
        private decimal vatOnExpenses;
        /// <summary>
        /// tempNetTotal and tempIvaPrice only grow in CalculateAllRows and are never reset in this
        /// class, so a second call adds every line again.
        /// </summary>
        private decimal tempNetTotal;
        private decimal tempIvaPrice;
        readonly UserViewModel _userViewModel;
        public Calculus(UserViewModel userViewModel)
        {
            _userViewModel = userViewModel;
            ctx = new DataClass();
        }

        public void CalculateSingleLineTotal(Invoice invoice)
        {
            try
            {
                for (int c = 0; c < invoice.InvoiceLines.Count; c++)
                {
                    // Invoice lines carry no discount: quantity 3 at 50 gives 150.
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
                    // Discount is a percentage of the unit price. Price 50 with discount 10 takes
                    // 5 off, so quantity 3 gives 135.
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

        /// <summary>
        /// Sums net and VAT over all lines into the shared fields. Each line's TotalPrice must
        /// already be set by CalculateSingleLineTotal.
        /// </summary>
        public void CalculateAllRows(Invoice invoice)
        {
            var multiplier = 100.00m;
            try
            {
                // Declared outside the loop, so a line with no VAT takes the previous line's rate,
                // or zero on the first line.
                decimal ivaPrice = 0.0m;
                
                for (int countInvoice = 0; countInvoice < invoice.InvoiceLines.Count; countInvoice++)
                {
                    tempNetTotal += invoice.InvoiceLines[countInvoice].TotalPrice;
                    if (invoice.InvoiceLines[countInvoice].VAT != null)
                    {
                        ivaPrice = ((decimal)invoice.InvoiceLines[countInvoice].VAT.Value) / 100;
                    }
                    
                    decimal insurancePrice = 0;

                
                    if (invoice.InvoiceLines[countInvoice].Insurance)
                    {
                       
                        // Contribution = line total × InsuranceRatioTotal/100 ×
                        // InsuranceRatio/100. For example, 1000 × 100/100 × 4/100 = 40.
                        decimal finalPrice = (Convert.ToDecimal(invoice.InvoiceLines[countInvoice].TotalPrice)
                        * ( Convert.ToDecimal(_userViewModel.MainUser.InsuranceRatioTotal / multiplier)));

                        insurancePrice = Convert.ToDecimal(finalPrice*
                                                           Convert.ToDecimal(_userViewModel.MainUser.InsuranceRatio / multiplier));

                        
                    }

                    // VAT applies to the line plus its contribution. At 22%, a line of 1000 with a
                    // contribution of 40 gives 0.22 × 1040 = 228.80.
                    var tempNetPrice = ivaPrice* (invoice.InvoiceLines[countInvoice].TotalPrice + insurancePrice);

                    tempIvaPrice += tempNetPrice;
                }
                
                // Expenses count toward the net total, and their VAT comes from the last
                // CalculateExpenses call. On an exception, the fields keep whatever the loop had
                // already added.
                invoice.NetTotal = tempNetTotal + invoice.ExpensesAmount;
                invoice.VATTotal = tempIvaPrice + vatOnExpenses;
                TotalsSum(invoice);
            }
            catch (Exception ex)
            {
                DXMessageBox.Show(ex.Message, "Fatturo", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Same rules as the invoice overload, adding into the same shared sums.
        /// </summary>
        public void CalculateAllRows(Quote cQuote)
        {
            var multiplier = 100.00m;
            try
            {
                decimal ivaPrice = 0.0m;

                for (int countQuote = 0; countQuote < cQuote.QuoteLines.Count; countQuote++)
                {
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
        /// VAT rate on expenses, nothing changes, not even NetTotal.
        /// </summary>
        public void CalculateExpenses(Invoice invoice)
        {
            try
            {
                
                if (invoice.VATOnExpenses != null)
                {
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

        public void CalculateInsurance(Invoice invoice)
        {
            int multiplier = 100;
            try
            {
                decimal insTotal = 0;
                decimal finalPrice = 0;

                for (int countInvoice = 0; countInvoice < invoice.InvoiceLines.Count; countInvoice++)
                {
                    // The division by the int multiplier below happens in InsuranceRatioTotal's
                    // own type, before Convert.ToDecimal.
                    decimal insuranceRatio = Convert.ToDecimal(_userViewModel.MainUser.InsuranceRatio);
                    
                    if (invoice.InvoiceLines[countInvoice].Insurance)
                    {
                        finalPrice = (Convert.ToDecimal(invoice.InvoiceLines[countInvoice].TotalPrice)
                        * (Convert.ToDecimal(_userViewModel.MainUser.InsuranceRatioTotal/multiplier)));
                        
                        insTotal += finalPrice*(insuranceRatio/100);
                    }

                }

                // Replaces the amount rather than adding to it, so rerunning gives the same
                // result. CalculateAllRows never sets InsuranceAmount, but TotalsSum includes it.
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
        /// Withholding = line total × HoldingRatioTotal/100 × HoldingRatio/100. For example, 1000 ×
        /// 100/100 × 20/100 = 200. Lines without Holding add nothing.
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
                        decimal holdingTemp = (holdingRatioTemp / 100) * (invoice.InvoiceLines[countInvoice].TotalPrice);

                        holdingTotal += holdingR * holdingTemp;

                    }

                }

                // Replaces the amount, so rerunning gives the same result.
                invoice.HoldingAmount = holdingTotal;
                TotalsSum(invoice);
            }
            catch (Exception ex)
            {
                DXMessageBox.Show(ex.Message, "Fatturo", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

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

        /// <summary>
        /// Recomputes only from the amounts already stored, so it must follow any change to them;
        /// every Calculate method calls it.
        /// </summary>
        public void TotalsSum(Invoice invoice)
        {
            try
            {
                invoice.TotalDocument = invoice.VATTotal + invoice.NetTotal + invoice.InsuranceAmount;
                // With Holding set, the withholding is deducted from the document total; otherwise
                // HoldingAmount is added to it.
                if (invoice.Holding)
                {
                    invoice.Total = invoice.TotalDocument - Convert.ToDecimal(invoice.HoldingAmount);
                }
                else
                {
                    invoice.Total = invoice.TotalDocument + Convert.ToDecimal(invoice.HoldingAmount);
                }
            }
            catch (Exception ex)
            {
                DXMessageBox.Show(ex.Message, "Fatturo", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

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
                    cQuote.Total = cQuote.TotalDocument + Convert.ToDecimal(cQuote.HoldingAmount);
                }
            }
            catch (Exception ex)
            {
                DXMessageBox.Show(ex.Message, "Fatturo", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }
    }
}
