/*
 * Stand-in for sms.dll (the Windows Mobile SMS library), built as libsms.so into bin/.
 * Only SmsGetPhoneNumber, which the Express code imports: this device has no SIM, so it has no number
 * and the call fails as on a device without one.
 */
#include <stdint.h>

#define E_FAIL ((int32_t)0x80004005)

int32_t SmsGetPhoneNumber(void *smsAddress)
{
    (void)smsAddress;
    return E_FAIL;
}
