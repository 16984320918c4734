/*
 * Stand-in for the native half of the CytaVik mixed-mode module: the native functions and C runtime
 * start-up state that Module1 calls but does not hold. They are declared without a body (calling
 * one fails), except operator new and delete over the process heap and the NativeMediaReciever
 * destructor, which MediaReciever runs through.
 */
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
  internal static bool fmb;
  internal static bool fmh;
  internal static int __scrt_native_dllmain_reason;
  internal static __scrt_native_startup_state __scrt_current_native_startup_state;

  /// <summary>
  /// On failure this throws OutOfMemoryException, where C++ operator new throws std::bad_alloc.
  /// </summary>
  internal static unsafe void* @new(ulong _Size) => (void*) Marshal.AllocHGlobal((IntPtr) (long) _Size);

  internal static unsafe void delete(void* _Ptr, ulong _Size) => Marshal.FreeHGlobal((IntPtr) _Ptr);

  /// <summary>NativeMediaReciever's destructor: destroys its player, then frees its sink handle.</summary>
  internal static unsafe void DestroyNativeMediaReceiver(CytaVik.NativeMediaReciever* self)
  {
    if (self->Player != null)
      vn_player_destroy(self->Player);
    self->Player = null;
    FreeSinkHandle((LongBlock8C*) self);
  }

  internal static extern unsafe void __ExceptionPtrDestroy(void* a);
  internal static extern unsafe void __ExceptionPtrCopy(void* a, void* _Rhs);
  internal static extern unsafe void* memmove(void* _Dst, void* _Src, ulong _Size);
  internal static extern unsafe void* AllocateAligned(ulong _Bytes);
  internal static extern unsafe void* AllocateNative(ulong _Size);
  internal static extern void FreeNative(long _Ptr);
  internal static extern unsafe void __ehvec_dtor(void* ptr, ulong size, ulong count, delegate*<void*, void> destructor);
  [return: MarshalAs(UnmanagedType.U1)]
  internal static extern bool jpm();
  [return: MarshalAs(UnmanagedType.U1)]
  internal static extern bool jpn();

  internal static extern unsafe void WriteLog(Logger.Level level, std.Element* message);
  internal static extern unsafe void ConstructElements(std.VectorBase* a, std.Element* _Val);
  internal static extern unsafe void TidyElements(std.VectorBase* a);
  internal static extern unsafe void ConstructElement(std.Element* _Ptr, std.Element* _Val);
  internal static extern unsafe void DestroyRange(std.Element* _First, std.Element* _Last, std.Allocator* _Al);
  internal static extern unsafe std.Element* UninitializedMove(std.Element* _First, std.Element* _Last, std.Element* _Dest, std.Allocator* _Al);
  internal static extern unsafe std.Element* UninitializedCopy(std.Element* _First, std.Element* _Last, std.Element* _Dest, std.Allocator* _Al);
  internal static extern unsafe int CompareElements(std.Element* _Left, std.Element* _Right);
  internal static extern unsafe std.ListNode* AllocateHeadNode(std.ListBase* a);
  internal static extern unsafe void ClearHeadBase(std.HeadBase* a);
  internal static extern unsafe void ResetHeadBase(std.HeadBase* a);
  internal static extern unsafe void FreeOptionalFinal(std.OptionalFinal* a);
  internal static extern unsafe void DestroySgBase(std.SgBase* a);
  internal static extern unsafe void DestroySsBase(std.SsBase* a);
  internal static extern unsafe void DestroySwBase(std.SwBase* a);
  internal static extern unsafe void AdoptErrorInfo(boost.exception_detail.ErrorInfoPtr* a, long _Ptr);
  internal static extern unsafe void ReleaseCountedBase(boost.detail.sp_counted_base* a);
  internal static extern unsafe void DestroyStorage(boost.optional_detail.StorageBase* a);
  [return: MarshalAs(UnmanagedType.U1)]
  internal static extern unsafe bool IteratorEquals(Json.ValueIteratorBase* a, Json.ValueIteratorBase* other);
  internal static extern unsafe void AdvanceIterator(Json.ValueIteratorBase* a);
  internal static extern unsafe Json.Value* GetIteratorValue(Json.ValueIteratorBase* a);

  internal static extern unsafe void DeallocateRk(std.st* _Al, std.rk* _Ptr);
  internal static extern unsafe void DeallocateRn(std.sz* _Al, std.rn* _Ptr);
  internal static extern unsafe void DeallocateSj(std.si* _Al, std.sj* _Ptr);
  internal static extern unsafe void DestroySc(boost.io.detail.sc* a);
  internal static extern unsafe void hqz(std.OptionalBase* a, uint _Count);
  internal static extern unsafe void hsr(std.tp* a);
  internal static extern unsafe Point2* hvk(Point2* _First, Point2* _Last, Point2* _Dest, std.rs* _Al, std._General_ptr_iterator_tag tag, std._Unused_parameter unused);
  internal static extern unsafe void iad(std.nj* a, long _Off);
  internal static extern unsafe void idh(boost.io.detail.sc* _First, boost.io.detail.sc* _Last, boost.io.detail.sc* _Dest, std.sd* _Al);
  internal static extern unsafe void iep(std.SgBase* a);
  internal static extern unsafe void ies(std.SsBase* a);
  internal static extern unsafe void iet(std.SwBase* a);
  internal static extern unsafe std.sj* iez(std.rc* a, Element* _Val);
  internal static extern unsafe void igk(std.nk _First, std.nk _Last, bool* _Val);
  internal static extern unsafe void igv(uint* _First, uint* _Last, uint* _Dest, std.tr* _Al);
  internal static extern unsafe void iis(boost.optional_detail.pl* a, boost.optional_detail.pl* rhs);
  internal static extern unsafe void OutputCString(std.fi* os, sbyte* x);
  internal static extern unsafe void OutputElement(std.fi* os, Element* x);
  internal static extern unsafe void OutputInt(std.fi* os, int x);
  [return: MarshalAs(UnmanagedType.U1)]
  internal static extern unsafe bool jrv(std.ds* fac, int mask, sbyte c);
  internal static extern unsafe sbyte jrx(std.ds* fac, sbyte c, sbyte deflt);

  internal static extern unsafe std.yx* jcc(std.zb* a);
  internal static extern unsafe void iyj(std.yl* a, std.yk* result, std.yj _Where);
  internal static extern unsafe void DestroyYr(std.yr* a);
  [return: MarshalAs(UnmanagedType.U1)]
  internal static extern unsafe bool ivk(Json.Value.CZString* _Left, Json.Value.CZString* _Right);
  internal static extern unsafe Json.PathArgument* jfq(Json.PathArgument* _First, Json.PathArgument* _Last, Json.PathArgument* _Dest, std.zg* _Al);
  internal static extern unsafe Json.PathArgument** jft(Json.PathArgument** _First, Json.PathArgument** _Last, Json.PathArgument** _Dest, std.zj* _Al);
  [return: MarshalAs(UnmanagedType.U1)]
  internal static extern bool jfy(std.yj _First1, std.yj _Last1, std.yj _First2, std.yj _Last2, std.ym _Pred);
  [return: MarshalAs(UnmanagedType.U1)]
  internal static extern bool jga(std.yj _First1, std.yj _Last1, std.yj _First2, std.yn _Pred);
  internal static extern unsafe std.yx* jgd(std.zb* a, std.yr* _Val);
  [return: MarshalAs(UnmanagedType.U1)]
  internal static extern unsafe bool jif(std.yr* _Left, std.yr* _Right);
  [return: MarshalAs(UnmanagedType.U1)]
  internal static extern unsafe bool jii(std.yr* _Left, std.yr* _Right);
  internal static extern unsafe void SetStreamFlags(std.ios_base* _Iosbase, int _Newfmtflags);
  internal static extern unsafe void SetStreamFlagsMasked(std.ios_base* _Iosbase, int _Newfmtflags, int _Mask);
  [return: MarshalAs(UnmanagedType.U1)]
  internal static extern unsafe bool HasComment(Json.Value* value, Json.CommentPlacement placement);
  internal static extern unsafe void jkj(VectorBase* a, Element* _Val);
  internal static extern unsafe void jms(std.aad* a);
  internal static extern unsafe std.aaf* jmz(std.aah* a, long _Next, long _Prev);
}
