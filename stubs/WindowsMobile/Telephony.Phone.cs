// Stand-in for Microsoft.WindowsMobile.Telephony.Phone: placing a voice call.
// No call is made: each number dialled is appended to outbox.txt in the application folder.
namespace Microsoft.WindowsMobile.Telephony
{
    public class Phone
    {
        public void Talk(string phoneNumber)
        {
            DeviceFiles.Record("Call dialled", "Number: " + phoneNumber);
        }
    }
}
