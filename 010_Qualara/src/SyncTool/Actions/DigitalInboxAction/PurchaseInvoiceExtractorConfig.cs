/*
 * Holds the configuration of a purchase-invoice extraction step, read from a StepSettings object.
 * Initialize must run first: it stores the settings, copies three parameter values into fields and
 * writes the decimal separator back onto the settings. The regex properties read parameter data
 * from those stored settings each time they are accessed.
 */
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.DigitalInboxAction
{
    public class PurchaseInvoiceExtractorConfig
    {
        StepSettings _settings;
        public string DecimalSeparator;
        public string UnknownProductLineAmountRegEx;
        public string Directory;

        bool _disableStep = false;
        string _unknownProductIdentifier;

        public RegExAdditionalParameterInfo RegExInfos
        {
            get
            {
               // Depends on _settings, so it is only usable after Initialize.
               return  RegExAdditionalParameterInfo.GetInstance(_settings.GetParameterInfo("RegExs").AdditionalData);
            }
        }

        public void Initialize(StepSettings settings)
        {
            string GetParamValue(string paramName)
            {
                return _settings.GetParameterValue(paramName);
            }

            // Must come before the GetParamValue calls, because the local function reads the
            // _settings field rather than the argument.
            _settings = settings;
            UnknownProductIdentifier = GetParamValue("UnknownProductIdentifier");
            Directory = GetParamValue("Directory");
            DecimalSeparator = GetParamValue("DecimalSeparator");

            // Copies the separator into the shared settings object, so other code holding the same
            // StepSettings sees it.
            _settings.DecimalSeparator = DecimalSeparator;
        }
        
        public bool DisableStep {
            get {
                return _disableStep;
            }
            set {
                _disableStep = value;
            }
        }

        public string UnknownProductIdentifier {
            get {
                return _unknownProductIdentifier;
            }
            set {
                _unknownProductIdentifier = value;
            }
        }

        public RegExReplaceAdditionalParameterInfo RegExReplaceAdditionalParameterInfo {
            get {
                var parameterInfo = _settings.GetParameterInfo("RegExReplace");
                // Yields null when the "RegExReplace" parameter is missing or its additional data
                // is empty, so callers must handle null.
                if (!string.IsNullOrEmpty(parameterInfo?.AdditionalData))
                {
                    return RegExReplaceAdditionalParameterInfo.GetInstance(
                        parameterInfo.AdditionalData);
                }
                return null;
            }
        }

    }
}
