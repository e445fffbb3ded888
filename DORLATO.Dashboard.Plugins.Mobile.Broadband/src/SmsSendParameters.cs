/*
 * Holds the settings for one SMS send: an object array of parameters, the MBN_SMS_FORMAT and
 * whether a delivery report is requested. Each value has a method-style getter and setter
 * overload. Nothing is validated or copied, so the stored array is the caller's own.
 */
using MbnApi;

namespace Broadband.Connectivity
{
    internal sealed class SmsSendParameters
    {
        private object[] parameters;
        private MBN_SMS_FORMAT smsFormat;
        private bool deliveryReport;

        public object[] Parameters()
        {
            return parameters;
        }

        public void Parameters(object[] value)
        {
            parameters = value;
        }

        public MBN_SMS_FORMAT SmsFormat()
        {
            return smsFormat;
        }

        public void SmsFormat(MBN_SMS_FORMAT value)
        {
            smsFormat = value;
        }

        public bool DeliveryReport()
        {
            return deliveryReport;
        }

        public void DeliveryReport(bool value)
        {
            deliveryReport = value;
        }
    }
}
