/*
 * Holds the parts of an 837 claim needed to render one CMS-1500 form and builds its form-field
 * dictionary lazily. GetFormField computes the dictionary on the first call and caches it in
 * _Cms1500, so the properties must be set before that call, and later changes to them are not
 * reflected.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Calvirix.Hipaa.Data.H837;

namespace Calvirix.Hipaa.App.HipaaExport.CMS1500
{
    /// <summary>
    /// This class translates HIPAA 837 Claim to CMS1500 Claim.
    /// </summary>
    public class CMS1500Claim 
    {

        private Dictionary<string, string> _Cms1500 = null;
       
        public string Patient { get; set; }
        public string ControlNumber { get; set; }

        /// <summary>
        /// AutoGenerateField = false keeps these object-valued properties out of automatically
        /// generated display fields, leaving Patient and ControlNumber to be shown.
        /// </summary>
        [Display(AutoGenerateField = false)]
        public BillingProvider Provider { get; set; }
        [Display(AutoGenerateField =false)]
        public Subscriber Sub { get; set; }
        [Display(AutoGenerateField = false)]
        public Patient Pat { get; set; }
        [Display(AutoGenerateField = false)]
        public ClaimP Claim { get; set; }
        [Display(AutoGenerateField = false)]
        public OtherSubscriber otherSub1 { get; set; }
        [Display(AutoGenerateField = false)]
        public OtherSubscriber otherSub2 { get; set; }


        public Dictionary<string, string> GetFormField()
        {
            // Only the first call runs the extraction, and every later call returns the same
            // dictionary instance.
            if (_Cms1500 == null)
            {
                _Cms1500 = Recon.CMS1500.Claim.Extract(this);
            }
            return _Cms1500;
        }

    }
}
