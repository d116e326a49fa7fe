/*
 * Search engine choices as bit flags that combine with OR; All is -1, which sets every bit.
 */
using System;


namespace MarketingPlatform.Client.Model
{
    [Flags]
    public enum SeTypeFlags
    {
        BaiduPc = 1,
        BaiduMobile = 2,
        _360Pc = 4,
        _360Mobile = 8,
        SogoPc = 16,
        SogoMobile = 32,
        AllPc = BaiduPc|_360Pc|SogoPc,
        AllMobile = BaiduMobile|_360Mobile|SogoMobile,
        All = -1
    }
}
