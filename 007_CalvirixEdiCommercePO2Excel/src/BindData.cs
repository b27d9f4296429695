/*
 * Turns parsed 850 purchase orders into flat row objects that a WinForms DataGridView can bind to,
 * and lays out the item grid's columns. getBindPo gives one header row per order, and
 * getBindPoItem gives one row per line item of a single chosen order. The DisplayName attributes
 * on the row classes set the grid's column headers. SetDgvPoTiemColumns only styles columns that
 * already exist, so call it after the item list is bound.
 */
using System;
using System.Collections.Generic;
using Calvirix.Edi.Parser.PO850;
using System.Windows.Forms;
using System.ComponentModel;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Calvirix.Tests")]


namespace Calvirix.Edi.Commerce.PO2Excel
{
    class BindData
    {
        /// <summary>
        /// Rows keep the input order, and an empty list gives an empty result.
        /// </summary>
        internal static List<BindDataPO> getBindPo(List<Edi850Data> pos)
        {
            List<BindDataPO> result = new List<BindDataPO>();
            BindDataPO databindObj;
           
            foreach (Edi850Data po in pos)
            {
                databindObj = new BindDataPO(); 
                databindObj.Number = po.Number;
                // When the parsed date has no value, the row holds null, so the grid shows a blank
                // cell instead of a default date.
                databindObj.PoDate = po.PoDate.HasValue ? po.PoDate.DateValue : (DateTime?)null;
                result.Add(databindObj);
            }
            
            return result;
        }

        internal static List<BindDataPOItem> getBindPoItem(Edi850Data po) {
            List<BindDataPOItem> result = new List<BindDataPOItem>();
            BindDataPOItem databindObj;
            foreach (PoItem poItem in po.PoItems)
            {
                databindObj = new BindDataPOItem();
                databindObj.ID = poItem.ID;
                databindObj.UnicePrice = poItem.UnitPrice;
                databindObj.Qty = poItem.Qty;
                databindObj.Description = poItem.Description2String();
                result.Add(databindObj);
            }//end foreach
            return result;    
        }

        //alignment DataGridViewPoItem

        internal static void SetDgvPoTiemColumns(DataGridView dgv)
        {
            int i;
            int j;
            // j is the index of the last column. With four columns, columns 0 to 2 size to their
            // content and align right, and column 3 fills the remaining width, aligned left. With
            // no columns, j is -1 and the loop does not run.
            j = dgv.Columns.Count-1;
            
            for (i = 0; i < dgv.Columns.Count; i++)
            {
                DataGridViewColumn dgvc = dgv.Columns[i];
                if (i == j)
                {
                    dgvc.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
                    dgvc.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                    dgvc.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                }
                else 
                {
                    dgvc.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                    dgvc.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                }
            }// end for
        }

    }//end class


    class BindDataPO 
    {
        [DisplayName("PO #")]
        public string Number
        {
            get;
            set;
        }
        [DisplayName("PO Date")]
        public DateTime? PoDate
        {
            get;
            set;
        }
    }


    /// <summary>
    /// Description is declared last, so with generated columns it is the column that
    /// SetDgvPoTiemColumns stretches to fill.
    /// </summary>
    class BindDataPOItem
    {

        [DisplayName("Item ID")]
        public string ID
        {
            get;
            set;
        }
        [DisplayName("Unit Price")]
        public decimal? UnicePrice
        {
            get;
            set;
        }
        [DisplayName("Quantity")]
        public double? Qty
        {
            get;
            set;

        }
        [DisplayName("Discription")]
        public string Description
        {
            get;
            set;
        }
    }
    //end class

    
}
