/*
 * Stand-in for naihelper.dll (the carrier helper that reads the phone's ESN), built as libnaihelper.so
 * into bin/. This device has no CDMA radio and so no ESN: the buffer comes back empty, and the Express
 * code falls back to the ESN stored in its registry preferences.
 */
void GetESN(char *nai, int size)
{
    if (nai && size > 0)
        nai[0] = '\0';
}
