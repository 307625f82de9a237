/*
 * Collects unrelated native helpers for a Windows program. They cover RSA key generation into PEM
 * text buffers, serial and parallel port access that is gated on a license object, and
 * overflow-checked arithmetic that returns HRESULTs. Most of the rest are small MFC, ATL, GDI+,
 * COM and C++ library helpers that read or write object fields at fixed int or byte offsets. CUtil
 * holds the license pointer in its first slot and the port helpers at byte offsets 48 and 49, and
 * its methods share that layout. The Move and Detach helpers hand ownership of a handle to one
 * holder by zeroing the other.
 */
using System;

partial class Module1
{
    static unsafe int GenerateRsaKeyPair(COpensslTool* a, sbyte* lpszPrivateKey, uint dwSizePriKey, sbyte* lpszPublicKey, uint dwSizePubKey)
    {
        // Creates a 1024-bit key with public exponent 65537 (0x10001), then writes it into two
        // in-memory BIOs. The private key is written as PEM with no cipher and no passphrase, and
        // the public key as PEM in RSA form.
        rsa_st* key = RSA_generate_key(1024, 0x10001u, null, null);
        bio_st* privateBio = BIO_new(BIO_s_mem());
        bio_st* publicBio = BIO_new(BIO_s_mem());
        PEM_write_bio_RSAPrivateKey(privateBio, key, null, null, 0, null, null);
        PEM_write_bio_RSAPublicKey(publicBio, key);
        int privateLength;
        int publicLength;
        // Each ctrl result is used both as the number of bytes to read and as the index of the
        // terminator. Each buffer must hold the whole PEM text plus one byte (dwSizePriKey,
        // dwSizePubKey); where one is smaller, nothing is copied and the method returns 0.
        privateLength = BIO_ctrl(privateBio, 10, 0, null);
        publicLength = BIO_ctrl(publicBio, 10, 0, null);
        // Example: with 887 pending private bytes, a dwSizePriKey of 888 fits because there is
        // room for the terminator at index 887. A size of 887 fails the strict less-than test.
        bool fits = (uint)privateLength < dwSizePriKey && (uint)publicLength < dwSizePubKey;
        if (fits)
        {
            BIO_read(privateBio, lpszPrivateKey, privateLength);
            BIO_read(publicBio, lpszPublicKey, publicLength);
            lpszPrivateKey[privateLength] = 0;
            lpszPublicKey[publicLength] = 0;
        }
        // The key and both memory BIOs are freed only after the PEM text has been copied out.
        RSA_free(key);
        BIO_free_all(publicBio);
        BIO_free_all(privateBio);
        return fits ? 1 : 0;
    }

    static unsafe sbyte* ConvertAnsiString(COpensslTool* a, sbyte* lpszANSI)
    {
        char* wide;
        sbyte* result;
        // The ANSI text is first turned into a wide string by fpv, which fpw then converts. The
        // wide buffer is freed only after fpw returns, so the pointer returned here is fpw's
        // result.
        wide = fpv(a, lpszANSI);
        result = fpw(a, wide);
        free(wide);
        return result;
    }

    static unsafe CObject* CreatePrintFrame()
    {
        CPrintFrame* frame;
        bool constructed;
        // Allocates 0x11C bytes and runs fqe on them. A null allocation returns null without
        // running fqe.
        frame = (CPrintFrame*)@new(0x11Cu);
        constructed = false;
        CPrintFrame* result;
        try
        {
            if (frame != null)
            {
                result = fqe(frame);
                constructed = true;
            }
            else
            {
                result = null;
                constructed = true;
            }
        }
        finally
        {
            // constructed is set only after fqe returns, so this path runs only when fqe throws.
            // It calls fhi through the unwind helper on the raw allocation before the exception
            // moves on.
            if (!constructed)
            {
                ___CxxCallUnwindDelDtor((delegate*<void*, void>)&fhi, (void*)frame);
            }
        }

        return (CObject*)result;
    }

    static unsafe CRuntimeClass* GetPrintFrameBaseClass()
    {
        return guc();
    }

    static unsafe AFX_MSGMAP* GetPrintFrameMessageMap(CPrintFrame* a)
    {
        return fqi();
    }

    /// <summary>
    /// Sets int slot 68 of the frame to 1 before handing the frame to gtu, so that value is already
    /// in place while gtu runs.
    /// </summary>
    static unsafe void ClosePrintFrame(CPrintFrame* a)
    {
        *((int*)a + 68) = 1;
        gtu((CFrameWnd*)a);
    }

    static unsafe uint GetFrameValue(CFrameWnd* a)
    {
        return *((uint*)a + 50);
    }

    static unsafe uint ResumeWinThread(CWinThread* a)
    {
        // The thread handle read from int slot 11 is passed to ResumeThread, and its previous
        // suspend count or error value is returned as is.
        return ResumeThread(*((int*)a + 11));
    }

    /// <summary>
    /// Fills the four ints in the order left, top, right, bottom and returns the same pointer so
    /// calls can be chained.
    /// </summary>
    static unsafe CRect* InitRect(CRect* a, int l, int t, int r, int b)
    {
        *((int*)a) = l;
        *((int*)a + 1) = t;
        *((int*)a + 2) = r;
        *((int*)a + 3) = b;
        return a;
    }

    static unsafe void ThrowRecordsetException(CRecordset* a, short nRetCode, void* hstmt)
    {
        void* statement;
        // A null hstmt falls back to the statement stored in the recordset's int slot 1. The
        // database passed on always comes from int slot 2.
        if (hstmt == null)
        {
            statement = (void*)*((int*)a + 1);
        }
        else
        {
            statement = hstmt;
        }

        AfxThrowDBException(nRetCode, (CDatabase*)*((int*)a + 2), statement);
    }

    static unsafe void SetFieldType(CFieldExchange* a, uint nFieldType)
    {
        *((uint*)a + 2) = nFieldType;
    }

    static unsafe CRuntimeClass* GetMsgetcode7BaseClass()
    {
        return gud();
    }

    static unsafe void MoveMsgetcode7(Cpr_msgetcode7* a, int nrows, ushort wfetchtype)
    {
        // A nonzero int slot 5 delegates the move to gue. Otherwise nothing is fetched and int
        // slots 49 and 50 are both set to 1.
        if (*((int*)a + 5) != 0)
        {
            gue((CRecordset*)a, nrows, wfetchtype);
        }
        else
        {
            *((int*)a + 50) = 1;
            *((int*)a + 49) = 1;
        }
    }

    static unsafe CRuntimeClass* GetMsgetcode81BaseClass()
    {
        return gud();
    }

    /// <summary>
    /// Follows the same rule as MoveMsgetcode7, using the same slots 5, 49 and 50.
    /// </summary>
    static unsafe void MoveMsgetcode81(Cpr_msgetcode81* a, int nrows, ushort wfetchtype)
    {
        if (*((int*)a + 5) != 0)
        {
            gue((CRecordset*)a, nrows, wfetchtype);
        }
        else
        {
            *((int*)a + 50) = 1;
            *((int*)a + 49) = 1;
        }
    }

    static unsafe CSerial* InitSerial(CSerial* a)
    {
        return a;
    }

    static unsafe void DestroySerial(CSerial* a)
    {
    }

    static unsafe int CloseSerialHandle(CSerial* a, void* hComm)
    {
        // A handle of -1 (INVALID_HANDLE_VALUE) is skipped, and the method reports 1 in every
        // case.
        if (!(-1 != (nint)hComm))
        {
            return 1;
        }

        // Flag 0xF combines the Win32 TX and RX abort and clear bits, so pending I/O in both
        // directions is purged before CloseHandle.
        PurgeComm(hComm, 0xFu);
        CloseHandle(hComm);
        return 1;
    }

    static unsafe void CancelSerialIo(CSerial* a, void* hComm)
    {
        if (!(-1 == (nint)hComm))
        {
            CancelIo(hComm);
        }
    }

    static unsafe void PurgeSerialInput(CSerial* a, void* hComm)
    {
        if (!(-1 == (nint)hComm))
        {
            // Flag 10 covers the RX abort and RX clear bits, so only the input side is purged. A
            // handle of -1 does nothing.
            PurgeComm(hComm, 10u);
        }
    }

    static unsafe void PurgeSerialOutput(CSerial* a, void* hComm)
    {
        if (!(-1 == (nint)hComm))
        {
            // Flag 5 covers the TX abort and TX clear bits, so only the output side is purged. A
            // handle of -1 does nothing.
            PurgeComm(hComm, 5u);
        }
    }

    static unsafe int PSCT4(sbyte* regstring)
    {
        sbyte* end;
        sbyte first;
        end = regstring;
        first = *regstring;
        if (*regstring != 0)
        {
            do
            {
                ++end;
            }
            while (*end != 0);
        }
        // The length is found by scanning for the terminating zero byte. Anything but exactly 24
        // bytes returns -1.
        if ((nint)end - (nint)regstring != 24)
        {
            return -1;
        }
        // Example: if character 0 is '5' (53) and character 22 is '7' (55), the result is
        // (55-42)%10*10 + (53-44)%10 = 30 + 9 = 39. A character below its base gives a negative
        // remainder, because C# % keeps the sign of the dividend.
        return (*(regstring + 22) - 42) % 10 * 10 + (first - 44) % 10;
    }

    static unsafe int SafeMultiply(uint* piResult, uint iLeft, uint iRight)
    {
        ulong product;
        product = (ulong)iLeft * (ulong)iRight;
        // The product is formed in 64 bits so it cannot wrap. Example: 0x10000 * 0x10000 = 2^32
        // exceeds 0xFFFFFFFF, so the overflow HRESULT is returned and *piResult is left unchanged.
        if (product > 0xFFFFFFFFu)
        {
            return -2147024362;
        }
        *piResult = (uint)product;
        return 0;
    }

    /// <summary>
    /// Uses the same checked multiply as SafeMultiply. *piResult is written only when the 64-bit
    /// product fits in 32 bits.
    /// </summary>
    static unsafe int SafeMultiplyValues(uint* piResult, uint iLeft, uint iRight)
    {
        ulong product;
        product = (ulong)iLeft * (ulong)iRight;
        if (product > 0xFFFFFFFFu)
        {
            return -2147024362;
        }
        *piResult = (uint)product;
        return 0;
    }

    static unsafe void RaiseError(uint dwExceptionCode, uint dwExceptionFlags)
    {
        // Raises a structured exception that carries no arguments. Only the code and flags given
        // by the caller are used.
        RaiseException(dwExceptionCode, dwExceptionFlags, 0, null);
    }

    static unsafe void ConstructCriticalSection(ATL.CComCriticalSection* a)
    {
    }

    static unsafe int InitCriticalSection(ATL.CComCriticalSection* a)
    {
        uint error;
        int hr;
        hr = 0;
        // guf returns 0 on failure. In that case the Win32 error is turned into an HRESULT, and
        // success leaves hr at 0.
        if (guf((_RTL_CRITICAL_SECTION*)a, 0, 0) == 0)
        {
            error = GetLastError();
            uint code;
            if ((int)error <= 0)
            {
                code = error;
            }
            else
            {
                // Positive errors keep their low 16 bits under 0x80070000; for example, error 5
                // becomes 0x80070005. A value that is zero or negative as an int is passed through
                // unchanged.
                code = (error & 0xFFFF) | 0x80070000u;
            }
            hr = (int)code;
        }
        return hr;
    }

    static unsafe int TermCriticalSection(ATL.CComCriticalSection* a)
    {
        // Always reports 0, because DeleteCriticalSection has no result. It must run only on a
        // section that InitCriticalSection set up.
        DeleteCriticalSection((_RTL_CRITICAL_SECTION*)a);
        return 0;
    }

    static unsafe HINSTANCE__* GetModuleInstance(ATL.CAtlBaseModule* a)
    {
        return (HINSTANCE__*)*((int*)a + 1);
    }

    static unsafe void* HeapAllocate(ATL.CWin32Heap* a, uint nBytes)
    {
        // The heap handle lives in int slot 1 of the wrapper and is used with flags 0. HeapRelease
        // and HeapGetSize use the same slot, so all three act on the same heap.
        return HeapAlloc(*((int*)a + 1), 0, nBytes);
    }

    static unsafe void HeapRelease(ATL.CWin32Heap* a, void* p)
    {
        // A null pointer is ignored, so callers may release unconditionally.
        if (p != null)
        {
            HeapFree(*((int*)a + 1), 0, p);
        }
    }

    static unsafe uint HeapGetSize(ATL.CWin32Heap* a, void* p)
    {
        return HeapSize(*((int*)a + 1), 0, p);
    }

    static unsafe ATL.CComBSTR* CopyBstr(ATL.CComBSTR* a, ATL.CComBSTR* src)
    {
        char* copy;
        copy = CopyBstrValue(src);
        *((int*)a) = (int)copy;
        // The copy is stored before the check, so on failure the destination already holds null.
        // Only a non-null source that yields a null copy raises the out-of-memory HRESULT through
        // fcm.
        if (*((int*)src) != 0 && copy == null)
        {
            fcm(-2147024882);
        }

        return a;
    }

    static unsafe char* CopyBstrValue(ATL.CComBSTR* a)
    {
        uint value;
        value = (uint)(*((int*)a));
        // A null BSTR copies as null. Otherwise the copy is made with the source's byte length, so
        // odd byte counts and embedded zeros are kept.
        if (value == 0)
        {
            return null;
        }
        if (value != 0)
        {
            return SysAllocStringByteLen(*((int*)a), SysStringByteLen(value));
        }
        return SysAllocStringByteLen(null, 0);
    }

    static unsafe bool IsBstrEmpty(ATL.CComBSTR* a)
    {
        return *((int*)a) == 0;
    }

    /// <summary>
    /// The destination's type field is set to VT_EMPTY (0) before VariantCopy, so VariantCopy sees
    /// a valid, empty destination instead of leftover memory.
    /// </summary>
    static unsafe ATL.CComVariant* ConstructVariantCopy(ATL.CComVariant* a, ATL.CComVariant* varSrc)
    {
        int hr;
        *((short*)a) = 0;
        hr = VariantCopy((tagVARIANT*)a, (tagVARIANT*)varSrc);
        // On failure the destination becomes VT_ERROR (10) with the HRESULT stored in its value
        // slot (int slot 2) before fcm raises it. The object is therefore left in a defined state.
        if (hr < 0)
        {
            *((short*)a) = 10;
            *((int*)a + 2) = hr;
            fcm(hr);
        }

        return a;
    }

    static unsafe int CopyVariantInternal(ATL.CComVariant* a, tagVARIANT* pSrc)
    {
        return VariantCopy((tagVARIANT*)a, pSrc);
    }

    /// <summary>
    /// The destination is not reset first, so it must already hold a valid VARIANT, which
    /// VariantCopy clears. A failure is recorded as VT_ERROR, as in ConstructVariantCopy.
    /// </summary>
    static unsafe void CopyVariant(ATL.CComVariant* a, tagVARIANT* pSrc)
    {
        int hr;
        hr = VariantCopy((tagVARIANT*)a, pSrc);
        if (hr < 0)
        {
            *((short*)a) = 10;
            *((int*)a + 2) = hr;
            fcm(hr);
        }
    }

    /// <summary>
    /// Int slot 3 is set to 2, and every other int and both trailing shorts are set to 0.
    /// </summary>
    static unsafe ATL.CNilStringData* InitNilStringData(ATL.CNilStringData* a)
    {
        *((int*)a) = 0;
        *((int*)a + 3) = 2;
        *((int*)a + 1) = 0;
        *((int*)a + 2) = 0;
        *((short*)a + 8) = 0;
        *((short*)a + 9) = 0;
        return a;
    }

    static unsafe void SetNilStringManager(ATL.CNilStringData* a, ATL.IAtlStringMgr* pMgr)
    {
        *((int*)a) = (int)pMgr;
    }

    static unsafe ATL.CFileTimeSpan* CopyFileTimeSpan(ATL.CFileTimeSpan* a, ATL.CFileTimeSpan* span)
    {
        *((long*)a) = *((long*)span);
        return a;
    }

    static unsafe CRect* InitRect(CRect* a)
    {
        *((int*)a) = 0;
        *((int*)a + 1) = 0;
        *((int*)a + 2) = 0;
        *((int*)a + 3) = 0;
        return a;
    }

    static int _AfxInitManaged()
    {
        return 0;
    }

    static unsafe CArchive* CopyArchive(CArchive* a, CArchive* arSrc)
    {
        gnr((ATL.gd*)((byte*)a + 20));
        return a;
    }

    static unsafe CDumpContext* CopyDumpContext(CDumpContext* a, CDumpContext* dcSrc)
    {
        return a;
    }

    /// <summary>
    /// The source handle slot is zeroed after being read, so only the destination holds the handle
    /// afterwards.
    /// </summary>
    static unsafe ATL.CHandle* MoveHandle(ATL.CHandle* a, ATL.CHandle* h)
    {
        void* handle;
        handle = (void*)*((int*)h);
        *((int*)h) = 0;
        *((int*)a) = (int)handle;
        return a;
    }

    static unsafe void AttachHandle(ATL.CHandle* a, void* h)
    {
        *((int*)a) = (int)h;
    }

    /// <summary>
    /// Returns the stored handle and leaves the wrapper holding 0. The caller then owns closing the
    /// handle.
    /// </summary>
    static unsafe void* DetachHandle(ATL.CHandle* a)
    {
        int handle;
        handle = *((int*)a);
        *((int*)a) = 0;
        return (void*)handle;
    }

    static unsafe ATL.CAtlReleaseManagedClassFactories* InitReleaseFactories(ATL.CAtlReleaseManagedClassFactories* a)
    {
        return a;
    }

    static unsafe void RegisterExitHandler()
    {
        // Registers fuw through _atexit_m so that it runs at exit.
        _atexit_m((delegate*<void>)&fuw);
    }

    static unsafe ATL.CRegKey* MoveRegKey(ATL.CRegKey* a, ATL.CRegKey* key)
    {
        HKEY__* handle;
        ATL.CAtlTransactionManager* transactionManager;
        uint samWow64;
        // All three source slots (handle, WOW64 access flags, transaction manager) are read before
        // the source is zeroed. The destination takes them all, and the source ends up empty.
        samWow64 = (uint)(*((int*)key + 1));
        transactionManager = (ATL.CAtlTransactionManager*)*((int*)key + 2);
        handle = (HKEY__*)*((int*)key);
        *((int*)key) = 0;
        *((int*)key + 1) = 0;
        *((int*)key + 2) = 0;
        *((int*)a) = (int)handle;
        *((int*)a + 1) = (int)samWow64;
        *((int*)a + 2) = (int)transactionManager;
        return a;
    }

    /// <summary>
    /// Clears the access flags and transaction manager along with the handle, so the wrapper is
    /// fully reset. The returned key is then the caller's to close.
    /// </summary>
    static unsafe HKEY__* DetachRegKey(ATL.CRegKey* a)
    {
        int handle;
        handle = *((int*)a);
        *((int*)a) = 0;
        *((int*)a + 1) = 0;
        *((int*)a + 2) = 0;
        return (HKEY__*)handle;
    }

    /// <summary>
    /// Any handle already in slot 0 is overwritten without being closed. The other two slots are
    /// reset to 0.
    /// </summary>
    static unsafe void AttachRegKey(ATL.CRegKey* a, HKEY__* hKey)
    {
        *((int*)a) = (int)hKey;
        *((int*)a + 1) = 0;
        *((int*)a + 2) = 0;
    }

    static unsafe int InitWinModule(ATL._ATL_WIN_MODULE70* pWinModule)
    {
        // Null, or a first int that is not 44, returns the invalid-argument HRESULT before
        // anything is touched.
        if (pWinModule == null)
        {
            return -2147024809;
        }
        if (*((int*)pWinModule) != 44)
        {
            return -2147024809;
        }
        *((int*)pWinModule + 7) = 0;
        // Int slot 7 is zeroed, then the critical section at byte offset 4 is set up. Its HRESULT
        // is the result of this method.
        return InitCriticalSection((ATL.CComCriticalSection*)((byte*)pWinModule + 4));
    }

    static unsafe ATL.IAtlStringMgr* GetStringManager(ATL.CAtlStringMgr* a)
    {
        return (ATL.IAtlStringMgr*)a;
    }

    static unsafe bool RunInitialization()
    {
        fve();
        return true;
    }

    static unsafe void RunInitializationOnce()
    {
        // civ is set only after fve returns, so if fve throws, civ stays false.
        fve();
        civ = true;
    }

    static double hypot(double __unnamed000, double __unnamed001)
    {
        return _hypot(__unnamed000, __unnamed001);
    }

    static unsafe Gdiplus.SizeF* CopySizeF(Gdiplus.SizeF* a, Gdiplus.SizeF* size)
    {
        *((float*)a) = *((float*)size);
        *((float*)a + 1) = *((float*)size + 1);
        return a;
    }

    static unsafe Gdiplus.Size* CopySize(Gdiplus.Size* a, Gdiplus.Size* size)
    {
        *((int*)a) = *((int*)size);
        *((int*)a + 1) = *((int*)size + 1);
        return a;
    }

    static unsafe Gdiplus.PointF* CopyPointF(Gdiplus.PointF* a, Gdiplus.PointF* point)
    {
        *((float*)a) = *((float*)point);
        *((float*)a + 1) = *((float*)point + 1);
        return a;
    }

    static unsafe Gdiplus.Point* CopyPoint(Gdiplus.Point* a, Gdiplus.Point* point)
    {
        *((int*)a) = *((int*)point);
        *((int*)a + 1) = *((int*)point + 1);
        return a;
    }

    /// <summary>
    /// Slot 0 is zeroed before GdipCloneStringFormat writes the cloned native handle there. The
    /// call's status is kept in slot 1.
    /// </summary>
    static unsafe Gdiplus.StringFormat* CloneStringFormat(Gdiplus.StringFormat* a, Gdiplus.StringFormat* source)
    {
        *((int*)a) = 0;
        *((int*)a + 1) = (int)GdipCloneStringFormat(*((int*)source), (Gdiplus.GpStringFormat**)a);
        return a;
    }

    static unsafe void SetNativePath(Gdiplus.GraphicsPath* a, Gdiplus.GpPath* nativePath)
    {
        *((int*)a) = (int)nativePath;
    }

    static unsafe Gdiplus.Status SetPathStatus(Gdiplus.GraphicsPath* a, Gdiplus.Status status)
    {
        // Only a failure status is recorded in slot 1. Passing Ok returns Ok but leaves an earlier
        // error in place.
        if (status != Gdiplus.Status.Ok)
        {
            *((int*)a + 1) = (int)status;
            return status;
        }

        return Gdiplus.Status.Ok;
    }

    static unsafe bool RunStartup()
    {
        fvz();
        fwa();
        return true;
    }

    static unsafe ATL.CImage.CInitGDIPlus* InitGdiPlusHelper(ATL.CImage.CInitGDIPlus* a)
    {
        uint error;
        uint code;
        *((int*)a) = 0;
        *((int*)a + 7) = 0;
        *((int*)a + 8) = 0;
        // Before the section is set up, the token slot and slots 7 and 8 are zeroed. On failure,
        // slot 8 receives the HRESULT, built the same way as in InitCriticalSection, and the
        // object is still returned.
        if (guf((_RTL_CRITICAL_SECTION*)((byte*)a + 4), 0, 0) == 0)
        {
            error = GetLastError();
            if ((int)error <= 0)
            {
                code = error;
            }
            else
            {
                code = (error & 0xFFFF) | 0x80070000u;
            }

            *((int*)a + 8) = (int)code;
        }

        return a;
    }

    static unsafe void DestroyGdiPlusHelper(ATL.CImage.CInitGDIPlus* a)
    {
        // ReleaseGdiPlus must run first, because it enters the critical section that is deleted on
        // the next line.
        ReleaseGdiPlus(a);
        DeleteCriticalSection((_RTL_CRITICAL_SECTION*)((byte*)a + 4));
    }

    static unsafe void ReleaseGdiPlus(ATL.CImage.CInitGDIPlus* a)
    {
        uint token;
        ATL.CImage.CInitGDIPlus* section;
        section = (ATL.CImage.CInitGDIPlus*)((byte*)a + 4);
        // The token is read, used and cleared under the lock, so shutdown runs at most once per
        // stored token even with concurrent callers. A zero token skips GdiplusShutdown.
        EnterCriticalSection((_RTL_CRITICAL_SECTION*)section);
        token = (uint)(*((int*)a));
        if (token != 0)
        {
            GdiplusShutdown(token);
        }

        *((int*)a) = 0;
        LeaveCriticalSection((_RTL_CRITICAL_SECTION*)section);
    }

    static unsafe ATL.CImage.CDCCache* InitDcCache(ATL.CImage.CDCCache* a)
    {
        *((int*)a) = 0;
        *((int*)a + 1) = 0;
        *((int*)a + 2) = 0;
        *((int*)a + 3) = 0;
        return a;
    }

    static unsafe void DestroyDcCache(ATL.CImage.CDCCache* a)
    {
        int index;
        int dc;
        index = 0;
        // Walks the four DC slots and deletes each nonzero one. The slots are not reset
        // afterwards.
        do
        {
            dc = *((int*)a + index);
            if (dc != 0)
            {
                DeleteDC(dc);
            }
            ++index;
        }
        while (index < 4);
    }

    static void CheckHResult(int hr)
    {
        if (hr < 0)
        {
            _com_issue_error(hr);
        }
    }

    static unsafe _variant_t* CopyComVariant(_variant_t* a, _variant_t* varSrc)
    {
        int hr;
        // VariantInit makes the destination VT_EMPTY so VariantCopy does not try to clear
        // uninitialized memory. A negative HRESULT is raised through _com_issue_error.
        VariantInit((tagVARIANT*)a);
        hr = VariantCopy((tagVARIANT*)a, (tagVARIANT*)varSrc);
        if (hr < 0)
        {
            _com_issue_error(hr);
        }

        return a;
    }

    static unsafe std.exception_ptr* CopyExceptionPtr(std.exception_ptr* a, std.exception_ptr* _Rhs)
    {
        __ExceptionPtrCopy(a, _Rhs);
        return a;
    }

    static unsafe std.xj* CopyStdValue(std.xj* a, std.xj* A_0)
    {
        return a;
    }

    /// <summary>
    /// Zeroes the data pointer (slot 0), the element count (slot 1) and slot 2. ClearBuffer and
    /// GetBufferElement depend on these slots.
    /// </summary>
    static unsafe ATL.xy* InitBuffer(ATL.xy* a)
    {
        *((int*)a) = 0;
        *((int*)a + 1) = 0;
        *((int*)a + 2) = 0;
        return a;
    }

    static unsafe int GetBufferCount(ATL.xy* a)
    {
        return *((int*)a + 1);
    }

    static unsafe void ClearBuffer(ATL.xy* a)
    {
        // The data pointer is freed only when nonzero and then set to zero, so calling this twice
        // is harmless. The count and slot 2 are reset either way.
        if (*((int*)a) != 0)
        {
            free((void*)*((int*)a));
            *((int*)a) = 0;
        }

        *((int*)a + 1) = 0;
        *((int*)a + 2) = 0;
    }

    static unsafe ushort* GetBufferElement(ATL.xy* a, int nIndex)
    {
        // Valid indexes run from 0 to count-1, with the count in slot 1. Elements are 16-bit, so
        // index n lies 2n bytes past the data pointer.
        if (nIndex >= 0 && nIndex < *((int*)a + 1))
        {
            return *((ushort**)a) + nIndex;
        }

        // An out-of-range index raises 0xC000008C with the noncontinuable flag. The null return
        // follows only if that exception is handled and execution resumes.
        RaiseException(0xC000008Cu, 1u, 0, null);
        return null;
    }

    static unsafe int SafeAdd(uint* ptResult, uint tLeft, uint tRight)
    {
        // Example: 0xFFFFFFF0 + 0x20 fails because 0xFFFFFFFF - 0xFFFFFFF0 = 0xF is less than
        // 0x20. The overflow HRESULT is returned and *ptResult is unchanged.
        if (0xFFFFFFFFu - tLeft < tRight)
        {
            return -2147024362;
        }

        *((int*)ptResult) = (int)(tLeft + tRight);
        return 0;
    }

    /// <summary>
    /// This and every following InitCategory overload ignore the name and return their argument
    /// unchanged.
    /// </summary>
    static unsafe ATL.zu* InitCategory(ATL.zu* a, char* pszCategoryName)
    {
        return a;
    }

    static unsafe ATL.zw* InitCategory(ATL.zw* a, char* pszCategoryName)
    {
        return a;
    }

    static unsafe ATL.zy* InitCategory(ATL.zy* a, char* pszCategoryName)
    {
        return a;
    }

    static unsafe ATL.aaa* InitCategory(ATL.aaa* a, char* pszCategoryName)
    {
        return a;
    }

    static unsafe ATL.aac* InitCategory(ATL.aac* a, char* pszCategoryName)
    {
        return a;
    }

    static unsafe ATL.aae* InitCategory(ATL.aae* a, char* pszCategoryName)
    {
        return a;
    }

    static unsafe ATL.aag* InitCategory(ATL.aag* a, char* pszCategoryName)
    {
        return a;
    }

    static unsafe ATL.aai* InitCategory(ATL.aai* a, char* pszCategoryName)
    {
        return a;
    }

    static unsafe ATL.aak* InitCategory(ATL.aak* a, char* pszCategoryName)
    {
        return a;
    }

    static unsafe ATL.aam* InitCategory(ATL.aam* a, char* pszCategoryName)
    {
        return a;
    }

    static unsafe ATL.aao* InitCategory(ATL.aao* a, char* pszCategoryName)
    {
        return a;
    }

    static unsafe ATL.aaq* InitCategory(ATL.aaq* a, char* pszCategoryName)
    {
        return a;
    }

    static unsafe ATL.aas* InitCategory(ATL.aas* a, char* pszCategoryName)
    {
        return a;
    }

    static unsafe ATL.aau* InitCategory(ATL.aau* a, char* pszCategoryName)
    {
        return a;
    }

    static unsafe ATL.aaw* InitCategory(ATL.aaw* a, char* pszCategoryName)
    {
        return a;
    }

    static unsafe ATL.aay* InitCategory(ATL.aay* a, char* pszCategoryName)
    {
        return a;
    }

    static unsafe ATL.aba* InitCategory(ATL.aba* a, char* pszCategoryName)
    {
        return a;
    }

    static unsafe ATL.abc* InitCategory(ATL.abc* a, char* pszCategoryName)
    {
        return a;
    }

    static unsafe ATL.abe* InitCategory(ATL.abe* a, char* pszCategoryName)
    {
        return a;
    }

    static unsafe ATL.abg* InitCategory(ATL.abg* a, char* pszCategoryName)
    {
        return a;
    }

    static unsafe ATL.abi* InitCategory(ATL.abi* a, char* pszCategoryName)
    {
        return a;
    }

    static unsafe ATL.abk* InitCategory(ATL.abk* a, char* pszCategoryName)
    {
        return a;
    }

    static unsafe ATL.abm* InitCategory(ATL.abm* a, char* pszCategoryName)
    {
        return a;
    }

    /// <summary>
    /// Uses the same unsigned overflow test as SafeAdd. The sum is written only when it fits in 32
    /// bits.
    /// </summary>
    static unsafe int SafeAddValues(uint* ptResult, uint tLeft, uint tRight)
    {
        if (0xFFFFFFFFu - tLeft < tRight)
        {
            return -2147024362;
        }

        *((int*)ptResult) = (int)(tLeft + tRight);
        return 0;
    }

    static unsafe int SafeAddInt(int* ptResult, int tLeft, int tRight)
    {
        // Sums that would pass int.MaxValue or int.MinValue return the overflow HRESULT and leave
        // *ptResult unchanged.
        if (tRight > 0 ? tLeft > 0x7FFFFFFF - tRight : tLeft < -2147483648 - tRight)
        {
            // Example: 0x7FFFFFF0 + 0x20 fails, because 0x7FFFFFF0 > 0x7FFFFFFF - 0x20 =
            // 0x7FFFFFDF.
            return -2147024362;
        }

        *ptResult = tLeft + tRight;
        return 0;
    }

    static unsafe void FreeBuffer(ATL.xy* a)
    {
        ClearBuffer(a);
    }

    static int AlignUp(int n, uint nAlign)
    {
        // Rounds n up to a multiple of nAlign, which works only when nAlign is a power of two.
        // Example: n = 13, nAlign = 8 gives (8+13-1) & ~7 = 20 & ~7 = 16.
        return (int)nAlign + n - 1 & ~((int)nAlign - 1);
    }

    static unsafe void AppendList(acu* a, acu* pNewList)
    {
        __POSITION* position;
        // A null list throws an invalid-argument exception. Otherwise traversal starts at the head
        // pointer in the list's int slot 1.
        if (pNewList == null)
        {
            AfxThrowInvalidArgException();
        }
        position = (__POSITION*)*((int*)pNewList + 1);
        if (position != null)
        {
            do
            {
                acu.CNode* node;
                node = (acu.CNode*)position;
                // The next pointer at node offset 0 is read before fyx runs. Each node's data, two
                // uints into the node, is appended to this list.
                position = (__POSITION*)*((int*)position);
                fyx(a, (uint*)node + 2);
            }
            while (position != null);
        }
    }

    static unsafe void RemoveAllNodes(acu* a)
    {
        acu.CNode* node;
        node = (acu.CNode*)*((int*)a + 1);
        if (node != null)
        {
            do
            {
                node = (acu.CNode*)*((int*)node);
            }
            while (node != null);
        }

        *((int*)a + 3) = 0;
        *((int*)a + 4) = 0;
        *((int*)a + 2) = 0;
        *((int*)a + 1) = 0;
        // Int slots 1 through 4 are reset to zero, and the pointer in slot 5 is handed to gsn
        // before it is cleared. The list is empty afterwards.
        gsn(*((int*)a + 5));
        *((int*)a + 5) = 0;
    }

    static unsafe void DestroyRestoredTabInfo(CMFCRestoredTabInfo* a)
    {
        gnq((ATL.gd*)a);
    }

    static unsafe void SerializeUIntArray(CArchive* ar, uint* pElements, int nCount)
    {
        // A null array is rejected only when there is something to transfer. A zero count with
        // null is accepted and does nothing.
        if (nCount != 0 && pElements == null)
        {
            AfxThrowInvalidArgException();
        }
        uint remainingToWrite, remainingToRead;
        uint* readPointer;
        // Bit 0 of the archive's int slot 6 selects the direction: clear means writing the
        // elements and set means reading them back.
        if ((*((int*)ar + 6) & 1) == 0)
        {
            remainingToWrite = (uint)nCount;
            uint chunk;
            uint* writePointer = pElements;
            if ((uint)nCount > 0)
            {
                do
                {
                    int limited;
                    // Chunks are capped at 0x1FFFFFFF elements, so the byte count chunk*4 (at most
                    // 0x7FFFFFFC) cannot overflow. Example: 0x20000001 elements are moved as
                    // 0x1FFFFFFF and then 2.
                    if (remainingToWrite >= 0x1FFFFFFF)
                    {
                        limited = 0x1FFFFFFF;
                    }
                    else
                    {
                        limited = (int)remainingToWrite;
                    }

                    chunk = (uint)limited;
                    gsk(ar, writePointer, chunk * 4);
                    remainingToWrite = remainingToWrite - chunk;
                    writePointer = writePointer + chunk;
                }
                while (remainingToWrite > 0);
            }
        }
        else
        {
            remainingToRead = (uint)nCount;
            readPointer = pElements;
            if ((uint)nCount > 0)
            {
                do
                {
                    int limited;
                    if (remainingToRead >= 0x1FFFFFFF)
                    {
                        limited = 0x1FFFFFFF;
                    }
                    else
                    {
                        limited = (int)remainingToRead;
                    }

                    uint chunk;
                    chunk = (uint)limited;
                    uint byteCount;
                    byteCount = chunk * 4;
                    // A short read raises an archive exception with cause 3. The break only
                    // matters if that call returns.
                    if (gsl(ar, readPointer, byteCount) != byteCount)
                    {
                        AfxThrowArchiveException(3, null);
                        break;
                    }

                    remainingToRead = remainingToRead - chunk;
                    readPointer = readPointer + chunk;
                }
                while (remainingToRead > 0);
            }
        }
    }

    static unsafe __POSITION* GetListHeadPosition(acu* a)
    {
        return (__POSITION*)*((int*)a + 1);
    }

    static unsafe uint* GetNextListElement(acu* a, __POSITION** rPosition)
    {
        acu.CNode* node;
        // *rPosition must be non-null. It advances to the node's next pointer, so a caller loops
        // until the position becomes null, and the returned pointer is the node's data two uints
        // in.
        node = (acu.CNode*)*((int*)rPosition);
        *((int*)rPosition) = *((int*)node);
        return (uint*)node + 2;
    }

    static unsafe void ThrowDatabaseException(CDatabase* a, short nRetCode)
    {
        // The statement handle passed on comes from the database's int slot 24.
        AfxThrowDBException(nRetCode, a, (void*)*((int*)a + 24));
    }

    static unsafe bool CompareStrings(less_str* a, std.cl* x, std.cl* y)
    {
        sbyte* right;
        uint rightLength;
        // std::string keeps its text inline while the capacity in slot 5 is below 16, and stores a
        // heap pointer in slot 0 once it reaches 16. The length is in slot 4.
        rightLength = (uint)(*((int*)y + 4));
        if (16 <= (uint)(*((int*)y + 5)))
        {
            right = *((sbyte**)y);
        }
        else
        {
            right = (sbyte*)y;
        }

        // Returns true only when ebh's comparison of all of x against y is positive.
        return ebh(x, 0u, (uint)(*((int*)x + 4)), right, rightLength) > 0;
    }

    static unsafe void* DeleteLicense(CLicense* a, uint A_0)
    {
        ffh(a);
        // ffh always runs. The memory itself is freed only when bit 0 of A_0 is set, and the
        // pointer is returned in both cases.
        if ((A_0 & 1) != 0)
        {
            delete(a);
        }

        return a;
    }

    static unsafe void DestroyDatabaseEx(CDatabaseEx* a)
    {
        gum((CDatabase*)a);
    }

    static unsafe CLicense* GetLicense(CUtil* a)
    {
        // Slot 0 of CUtil holds the license pointer that every license getter and port opener
        // below reads.
        return (CLicense*)*((int*)a);
    }

    static unsafe int GetLicenseValue1(CUtil* a)
    {
        return fge((CLicense*)*((int*)a));
    }

    static unsafe int GetLicenseValue2(CUtil* a)
    {
        return fgd((CLicense*)*((int*)a));
    }

    static unsafe int GetLicenseValue3(CUtil* a)
    {
        return fgf((CLicense*)*((int*)a));
    }

    static unsafe int GetLicenseValue4(CUtil* a)
    {
        return fgg((CLicense*)*((int*)a));
    }

    static unsafe int GetLicenseValue5(CUtil* a)
    {
        return fgh((CLicense*)*((int*)a));
    }

    static unsafe void* OpenSerialPort(CUtil* a, int nPort, int nBaud, sbyte cParity, byte nByteSize, byte nStopBits)
    {
        CLicense* license;
        void* handle;
        handle = null;
        license = (CLicense*)*((int*)a);
        // A port is opened only when a license exists and both fgc and fgb return nonzero.
        // Otherwise the result is null.
        if (license != null && fgc(license) != 0 && fgb(license) != 0)
        {
            handle = fro((CSerial*)((byte*)a + 48), nPort, nBaud, cParity, nByteSize, nStopBits);
        }

        return handle;
    }

    static unsafe int WriteSerialPort(CUtil* a, void* hComm, byte* buffer, int len)
    {
        return frs((CSerial*)((byte*)a + 48), hComm, (void*)buffer, (uint)len);
    }

    static unsafe int ReadSerialPort(CUtil* a, void* hComm, void* buffer, int size)
    {
        // The serial helper sits at byte offset 48 of CUtil, shared by open, write, read and
        // close. Reads always pass 5 as their final argument.
        return fru((CSerial*)((byte*)a + 48), hComm, buffer, (uint)size, 5);
    }

    static unsafe int CloseSerialPort(CUtil* a, void* hComm)
    {
        return CloseSerialHandle((CSerial*)((byte*)a + 48), hComm);
    }

    static unsafe void* OpenParallelPort(CUtil* a, std.ew* strLPT)
    {
        CLicense* license;
        void* handle;
        char* portName;
        handle = null;
        license = (CLicense*)*((int*)a);
        if (license != null && fgc(license) != 0 && fgb(license) != 0)
        {
            // Wide strings stay inline while the capacity in slot 5 is below 8, and use the heap
            // pointer in slot 0 once it reaches 8. The helper at byte offset 49 does the opening.
            if (8 <= (uint)(*((int*)strLPT + 5)))
            {
                portName = *((char**)strLPT);
            }
            else
            {
                portName = (char*)strLPT;
            }

            handle = dax((CFileLPT*)((byte*)a + 49), portName);
        }

        return handle;
    }

    static unsafe int WriteParallelPort(CUtil* a, void* hLPT, byte* buffer, int len)
    {
        return daz((CFileLPT*)((byte*)a + 49), hLPT, (void*)buffer, (uint)len);
    }

    static unsafe void CloseParallelPort(CUtil* a, void* hLPT)
    {
        day((CFileLPT*)((byte*)a + 49), hLPT);
    }

    static unsafe double CalculateValue(CUtil* a, std.cl* str)
    {
        sbyte* text;
        CLicense* license;
        license = (CLicense*)*((int*)a);
        if (license != null)
        {
            if (fgc(license) == 0)
            {
                // The same value, -99999999, is returned for a missing license or a zero fgc
                // result, so it marks failure and not a computed value.
                return -9.9999999E+07;
            }
            if (16 <= (uint)(*((int*)str + 5)))
            {
                text = *((sbyte**)str);
            }
            else
            {
                text = (sbyte*)str;
            }

            return fdj(LibFunc, text);
        }

        return -9.9999999E+07;
    }

    static unsafe int CheckRegCode(CUtil* a, std.cl* strRegCode)
    {
        return 0;
    }

    static unsafe int GetLicenseValue6(CUtil* a)
    {
        CLicense* license;
        license = (CLicense*)*((int*)a);
        // With no license object the result is 0. GetLicenseValue7 applies the same rule with fgw.
        if (license != null)
        {
            return fgv(license);
        }

        return 0;
    }

    static unsafe int GetLicenseValue7(CUtil* a)
    {
        CLicense* license;
        license = (CLicense*)*((int*)a);
        if (license != null)
        {
            return fgw(license);
        }

        return 0;
    }

    static unsafe void* DeleteDeviceInfo(CDeviceInfo* a, uint A_0)
    {
        dat(a);
        // dat always runs. The memory is freed only when bit 0 of A_0 is set.
        if ((A_0 & 1) != 0)
        {
            delete(a);
        }

        return a;
    }

    static unsafe void ReleaseString(std.alj* a)
    {
        cwa((std.cl*)a, true, 0);
    }

    static unsafe std.ald* GetMapHead(std.all* a, std.ald* b)
    {
        *((int*)b) = *((int*)a);
        return b;
    }

    static unsafe uint GetMapSize(std.all* a)
    {
        return *((uint*)a + 1);
    }

    static unsafe void DestroyMap(std.all* a)
    {
        gct((std.alq*)a);
        gcn(a, 8u);
    }

    static unsafe std.ald* FindMapEntry(std.all* a, std.ald* b, std.cl* _Keyval)
    {
        gcl(a, b, _Keyval);
        return b;
    }

    static unsafe std.ald* InitMapIterator(std.ald* a)
    {
        *((int*)a) = 0;
        return a;
    }

    static unsafe std.alm* GetMapIteratorValue(std.ald* a)
    {
        // The entry value starts 8 bytes into the node that the iterator points at.
        return (std.alm*)((byte*)*((int*)a) + 8);
    }

    static unsafe bool IteratorEquals(std.ale* a, std.ale* _Right)
    {
        // Iterators compare equal exactly when they point at the same node.
        return *((int*)a) == *((int*)_Right);
    }

    static unsafe bool IteratorNotEquals(std.ale* a, std.ale* _Right)
    {
        return *((int*)a) != *((int*)_Right);
    }

    static unsafe std.ew* CopyWideSubstring(std.ew* a, std.ew* _Right, uint _Roff, uint _Count, std.fa* _Al)
    {
        *((int*)a + 4) = 0;
        *((int*)a + 5) = 0;
        // The size and capacity slots are zeroed before dco sets up the empty string. dbs then
        // copies _Count characters of _Right starting at _Roff.
        dco(a, false, 0);
        dbs(a, _Right, _Roff, _Count);
        return a;
    }
}
