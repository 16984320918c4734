using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using CytaVik;

internal partial class Module1
{
  internal static unsafe void* AllocateAt(ulong _Size, void* _Where)
  {
    return _Where;
  }

  internal static unsafe void DestroyExceptionPtr(std.exception_ptr* a) => Module1.__ExceptionPtrDestroy(a);

  [SpecialName]
  internal static unsafe std.exception_ptr* CopyExceptionPtr(std.exception_ptr* a, std.exception_ptr* _Rhs)
  {
    Module1.__ExceptionPtrCopy(a, _Rhs);
    return a;
  }

  internal static unsafe sbyte* MoveBytes(sbyte* _First1, sbyte* _First2, ulong _Count) => (sbyte*) Module1.memmove(_First1, _First2, _Count);

  internal static unsafe void CopyByte(sbyte* _Left, sbyte* _Right) => *_Left = *_Right;

  internal static unsafe void DestroyContainerBase(std._Container_base0* a)
  {
  }

  internal static unsafe void AssignContainerBase(std._Container_base0* a, std._Container_base0* A_1)
  {
  }

  internal static unsafe void InitIteratorBase(std._Iterator_base0* a, void* A_1)
  {
  }

  [SpecialName]
  internal static unsafe std._Container_base12* AssignEmptyContainer(std._Container_base12* a, std._Container_base12* A_1)
  {
    *(long*) a = 0L;
    return a;
  }

  internal static unsafe void CopyIteratorBase(std._Iterator_base12* a, std._Container_base12* _Parent)
  {
    if (_Parent == null)
      return;
    *(long*) a = *(long*) _Parent;
  }

  [SpecialName]
  internal static unsafe std.CopyHolder* CopyHolderPassThrough(std.CopyHolder* a, std.CopyHolder* A_1) => a;

  internal static long MaxLongValue() => long.MaxValue;

  internal static ulong ReturnCount(ulong _Count) => _Count;

  internal static unsafe void* AllocateBytes(ulong _Bytes) => Module1.@new(_Bytes);

  internal static ulong ReturnLength(ulong _Len) => _Len;

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool TryDrawImage(GraphicsWrapper* a, Image* img, int x, int y, int width, int height) => false;

  internal static unsafe float GetScaleX(GraphicsWrapper* a) => 0.0f;

  internal static unsafe float GetScaleY(GraphicsWrapper* a) => 0.0f;

  internal static unsafe void BeginFrame(GraphicsWrapper* a)
  {
  }

  internal static unsafe void EndFrame(GraphicsWrapper* a)
  {
  }

  internal static unsafe void ResetTransform(GraphicsWrapper* a)
  {
  }

  internal static unsafe void SetTransform(GraphicsWrapper* a, Graphics.Transform2Matrix matrix)
  {
  }

  internal static unsafe void MultiplyTransform(GraphicsWrapper* a, Graphics.Transform2Matrix matrix)
  {
  }

  internal static unsafe void ScaleBy(GraphicsWrapper* a, float sx, float sy)
  {
  }

  internal static unsafe void RotateBy(GraphicsWrapper* a, float angle)
  {
  }

  internal static unsafe void TranslateBy(GraphicsWrapper* a, float dx, float dy)
  {
  }

  [SecuritySafeCritical]
  internal static unsafe IGraphicsRenderer GetRendererFromHandle(LongBlock8B* a)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(long*) a);
    return (IGraphicsRenderer) gcHandle.Target;
  }

  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe LongBlock8B* SetRendererInHandle(LongBlock8B* a, IGraphicsRenderer t)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(long*) a);
    gcHandle.Target = t;
    return a;
  }

  [DebuggerStepThrough]
  [SecurityCritical]
  internal static unsafe void FreeHandle(LongBlock8B* a)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(long*) a);
    gcHandle.Free();
    *(long*) a = 0L;
  }

  [DebuggerStepThrough]
  [SecuritySafeCritical]
  internal static unsafe LongBlock8B* AllocateHandle(LongBlock8B* a)
  {
    IntPtr num = (IntPtr) GCHandle.Alloc(null);
    *(long*) a = (long) num.ToPointer();
    return a;
  }

  internal static unsafe sbyte* ReleaseOwnedPointer(msclr.interop.details.HandleBox* a)
  {
    long num = *(long*) a;
    *(long*) a = 0L;
    return (sbyte*) num;
  }

  internal static unsafe sbyte* PeekOwnedPointer(msclr.interop.details.HandleBox* a) => (sbyte*) *(long*) a;

  internal static unsafe void FreeOwnedPointer(msclr.interop.details.HandleBox* a) => Module1.FreeNative(*(long*) a);

  internal static unsafe msclr.interop.details.HandleBox* AllocateOwnedPointer(msclr.interop.details.HandleBox* a, ulong _size)
  {
    *(long*) a = (long) Module1.AllocateNative(_size);
    return a;
  }

  internal static unsafe void PushBackElement(std.VectorBase* a, std.Element* _Val) => Module1.ConstructElements(a, _Val);

  internal static unsafe void ClearElements(std.VectorBase* a) => Module1.TidyElements(a);

  internal static unsafe Point2* PointerAt(std.PointerArray* a, ulong _Pos) => (Point2*) ((long) (_Pos * 8UL) + *(long*) a);

  internal static unsafe int* IntegerAt(std.IntArray* a, ulong _Pos) => (int*) ((long) (_Pos * 4UL) + *(long*) a);

  internal static unsafe boost.exception_detail.error_info_container* GetErrorInfoContainer(boost.exception_detail.ErrorInfoPtr* a) => (boost.exception_detail.error_info_container*) *(long*) a;

  internal static unsafe boost.exception_detail.ErrorInfoPtr* AssignErrorInfo(boost.exception_detail.ErrorInfoPtr* a, boost.exception_detail.ErrorInfoPtr* x)
  {
    Module1.AdoptErrorInfo(a, *(long*) x);
    return a;
  }

  internal static unsafe boost.exception_detail.ErrorInfoPtr* ResetErrorInfo(boost.exception_detail.ErrorInfoPtr* a)
  {
    *(long*) a = 0L;
    return a;
  }

  internal static unsafe void NoopFinalizeStringProxy(std.StringProxy* a)
  {
  }

  internal static unsafe void NoopFinalizeStringBaseAlt(std.StringBaseAlt* a)
  {
  }

  internal static unsafe void NoopFinalizeBuffer(std.Buffer* a)
  {
  }

  internal static unsafe std.Allocator* CastToAllocator(std.VectorProxy* a) => (std.Allocator*) a;

  internal static unsafe std.ListNode** GetSentinelLink(std.ListHead* a) => (std.ListNode**) (*(long*) a + 16L);

  internal static unsafe std.ListNode** GetFirstLink(std.ListHead* a) => (std.ListNode**) *(long*) a;

  internal static unsafe std.ListNode** GetSecondLink(std.ListHead* a) => (std.ListNode**) (*(long*) a + 8L);

  internal static unsafe std.ListHead* CastToListHead(std.ListBase* a) => (std.ListHead*) a;

  internal static unsafe void DeallocateNodeList(std.ListBase* a) => Module1.DeallocateNodeMemory((std.NodeAllocator*) a, (std.ListNode*) *(long*) a);

  internal static unsafe int** CastToIntPtrPtr(std.IndexTable* a) => (int**) a;

  internal static unsafe Point2** CastToPointerPtr(std.PointerTable* a) => (Point2**) a;

  internal static unsafe void CopyRange(std.VectorBase* a, std.Element* A_1, std.Element* A_2)
  {
  }

  internal static unsafe void FinalizeBxty(std.Buffer._Bxty* a)
  {
  }

  internal static unsafe std.ByteBuffer* ReturnAllocatorRef(std.ByteBuffer* a, std.ByteBuffer* _Al) => a;

  internal static unsafe std.Buffer* CastToBuffer(std.StringProxy* a) => (std.Buffer*) a;

  internal static unsafe std.Buffer* CastToBufferAlt(std.StringProxy* a) => (std.Buffer*) a;

  internal static unsafe std.ByteBuffer* CastToByteBuffer(std.StringProxy* a) => (std.ByteBuffer*) a;

  internal static unsafe std.ByteBuffer* CastToByteBufferAlt(std.StringProxy* a) => (std.ByteBuffer*) a;

  internal static unsafe void NoopStringProxy(std.StringProxy* a)
  {
  }

  internal static unsafe ulong MaxBytesValue(std.Element* a) => long.MaxValue;

  internal static unsafe ulong* LargerPointer(ulong* _Left, ulong* _Right)
  {
    return *_Left >= *_Right ? _Left : _Right;
  }

  internal static unsafe sbyte* AllocateBuffer(std.ByteBuffer* a, ulong _Count)
  {
    void* voidPtr;
    if (_Count >= 4096UL)
    {
      voidPtr = Module1.AllocateAligned(_Count);
    }
    else
    {
      voidPtr = _Count != 0UL ? Module1.@new(_Count) : null;
    }
    return (sbyte*) voidPtr;
  }

  internal static unsafe std.Allocator* CastListProxyToAllocator(std.ListProxy* a) => (std.Allocator*) a;

  internal static unsafe std.Element** CastVectorProxyToElementPtr(std.VectorProxy* a) => (std.Element**) a;

  internal static unsafe std.ListEnd* CastVectorProxyToListEnd(std.VectorProxy* a) => (std.ListEnd*) a;

  internal static unsafe void NoopVectorProxy(std.VectorProxy* a)
  {
  }

  internal static unsafe std.ListIterator* CastListIteratorBaseToListIterator(std.ListIteratorBase* a) => (std.ListIterator*) a;

  internal static unsafe std.ListHead* CastListIteratorToListHead(std.ListIterator* a) => (std.ListHead*) a;

  internal static unsafe std.NodeAllocator* CastListBaseToNodeAllocator(std.ListBase* a) => (std.NodeAllocator*) a;

  internal static unsafe void DeallocateNode(std.ListBase* a, std.ListNode* _Pnode) => Module1.DeallocateNodeMemory((std.NodeAllocator*) a, _Pnode);

  internal static unsafe std.ListIteratorLink* CopyPointerToIter(std.NodeFactory* a, std.ListIteratorLink* b)
  {
    *(long*) b = *(long*) a;
    return b;
  }

  internal static unsafe std.TableView* CastIndexTableToTableView(std.IndexTable* a) => (std.TableView*) a;

  internal static unsafe std.TableEnd* CastPointerTableToTableEnd(std.PointerTable* a) => (std.TableEnd*) a;

  internal static unsafe void AssignRange(std.VectorBase* a, std.Element* _First, std.Element* _Last) => Module1.DestroyRange(_First, _Last, (std.Allocator*) a);

  internal static unsafe std.Buffer* CastStringBaseAltToBuffer(std.StringBaseAlt* a) => (std.Buffer*) a;

  internal static unsafe std.Buffer* CastStringBaseAltToBufferAlt(std.StringBaseAlt* a) => (std.Buffer*) a;

  internal static unsafe std.ByteBuffer* CastStringBaseAltToByteBuffer(std.StringBaseAlt* a) => (std.ByteBuffer*) a;

  internal static unsafe std.ByteBuffer* CastStringBaseAltToByteBufferAlt(std.StringBaseAlt* a) => (std.ByteBuffer*) a;

  internal static unsafe ulong MaxSizeValue(std.ByteBuffer* A_0) => ulong.MaxValue;

  internal static unsafe std.ListEnd* CastListProxyToListEnd(std.ListProxy* a) => (std.ListEnd*) a;

  internal static unsafe std.Element** CastVectorProxyToElementPtrAlt(std.VectorProxy* a) => (std.Element**) a;

  internal static unsafe std.ListEnd* CastVectorProxyToListEndAlt(std.VectorProxy* a) => (std.ListEnd*) a;

  internal static unsafe std.NodeAllocator* CastListIteratorToNodeAllocator(std.ListIterator* a) => (std.NodeAllocator*) a;

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool NotEqualListCursor(std.ListCursor* a, std.ListCursor* _Right) => *(long*) a != *(long*) _Right;

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool EqualListCursor(std.ListCursor* a, std.ListCursor* _Right) => *(long*) a == *(long*) _Right;

  internal static unsafe std.ListIteratorLink* InitNodeLink(std.ListIteratorLink* a, std.ListNode* _Pnode, std.ListHead* _Plist)
  {
    *(long*) a = (long) _Pnode;
    return a;
  }

  internal static unsafe void InitListHead(std.ListBase* a) => *(long*) a = (long) Module1.AllocateHeadNode(a);

  internal static unsafe std.TableView* CastTableProxyToTableView(std.TableProxy* a) => (std.TableView*) a;

  internal static unsafe std.TableEnd* CastTableProxyAltToTableEnd(std.TableProxyAlt* a) => (std.TableEnd*) a;

  internal static unsafe std.ListEnd* CastListProxyToListEndAlt(std.ListProxy* a) => (std.ListEnd*) a;

  internal static unsafe std.ListCursor* ClearListCursor(std.ListCursor* a)
  {
    Module1.ResetHeadBase((std.HeadBase*) a);
    return a;
  }

  internal static unsafe std.ListCursor* InitListCursor(std.ListCursor* a, std.ListNode* _Pnode, std.ListHead* _Plist)
  {
    *(long*) a = (long) _Pnode;
    return a;
  }

  internal static unsafe std.HeadBase* InitHeadBase(std.HeadBase* a, std.ListNode* _Pnode, std.ListHead* _Plist)
  {
    *(long*) a = (long) _Pnode;
    return a;
  }

  internal static unsafe std.ListNode* AllocateNodes(std.NodeAllocator* a, ulong _Count)
  {
    ulong num = _Count * 88UL;
    if (209622091746699450UL < _Count)
      num = ulong.MaxValue;
    void* ptr = num >= 4096UL ? Module1.AllocateAligned(num) : (num != 0UL ? Module1.@new(num) : null);
    return (std.ListNode*) ptr;
  }

  internal static unsafe std.Element* ReturnElementArg(std.Element* _Arg) => _Arg;

  internal static unsafe std.Element* ReturnElementValue(std.Element* _Arg) => _Arg;

  internal static unsafe std.Element* ReturnElementPtr(std.Element* _Ptr) => _Ptr;

  internal static unsafe void AssignElementAt(std.Allocator* __unnamed000, std.Element* _Ptr, std.Element* a) => Module1.ConstructElement(_Ptr, a);

  internal static unsafe ulong* SmallerPointer(ulong* _Left, ulong* _Right)
  {
    return *_Right >= *_Left ? _Left : _Right;
  }

  internal static unsafe sbyte* ReturnSbytePtr(sbyte* _Ptr) => _Ptr;

  internal static unsafe std.ByteBuffer* ReturnByteBuffer(std.ByteBuffer* _Arg) => _Arg;

  internal static unsafe std.NodeSlot* ReturnNodeSlot(std.NodeSlot* _Val) => _Val;

  internal static unsafe void DeallocateNodeMemory(std.NodeAllocator* _Al, std.ListNode* _Ptr) => Module1.@delete(_Ptr, 88UL);

  internal static unsafe sbyte** ReturnSbytePtrPtr(sbyte** _Val) => _Val;

  internal static unsafe void NoopByteBufferSbytePtr(std.ByteBuffer* __unnamed000, sbyte** _Ptr)
  {
  }

  internal static unsafe void AssignSbytePtr(std.ByteBuffer* __unnamed000, sbyte** _Ptr, sbyte** a) => *_Ptr = *a;

  internal static unsafe std.Buffer* ReturnBuffer(std.Buffer* _Val) => _Val;

  internal static unsafe void* AllocateRaw(ulong _Bytes) => _Bytes >= 4096UL ? Module1.AllocateAligned(_Bytes) : (_Bytes != 0UL ? Module1.@new(_Bytes) : null);

  internal static unsafe std.ListHead* ReturnListHead(std.ListHead* _Val) => _Val;

  internal static unsafe void SwapSbyte(sbyte* _Left, sbyte* _Right)
  {
    sbyte num = *_Left;
    *_Left = *_Right;
    *_Right = num;
  }

  internal static unsafe std.ListNode** ReturnListNodePtrPtr(std.ListNode** _Val) => _Val;

  internal static unsafe void AssignListNodePtr(std.NodeAllocator* __unnamed000, std.ListNode** _Ptr, std.ListNode** a) => *_Ptr = *a;

  internal static ulong MaxCountBytes(ulong _Count) => _Count * 88UL > 209622091746699450UL ? ulong.MaxValue : _Count * 88UL;

  internal static unsafe void CopyRangeTo(std.VectorBase* a, std.Element* _First, std.Element* _Last, std.Element* _Dest) => Module1.UninitializedMove(_First, _Last, _Dest, (std.Allocator*) a);

  internal static unsafe std.Element* CopyRangeReturnEnd(std.VectorBase* a, std.Element* _First, std.Element* _Last, std.Element* _Dest) => Module1.UninitializedMove(_First, _Last, _Dest, (std.Allocator*) a);

  internal static unsafe ulong MaxAllocSize(std.VectorBase* a) => 576460752303423487 /*0x07FFFFFFFFFFFFFF*/;

  internal static unsafe std.Element* AllocateElements(std.Allocator* a, ulong _Count)
  {
    ulong num = _Count * 32UL;
    if (576460752303423487UL < _Count)
      num = ulong.MaxValue;
    void* ptr = num >= 4096UL ? Module1.AllocateAligned(num) : (num != 0UL ? Module1.@new(num) : null);
    return (std.Element*) ptr;
  }

  internal static unsafe std.Allocator* ReturnAllocator(std.Allocator* a) => a;

  internal static unsafe std.ByteBuffer* ReturnByteBufferAlt(std.ByteBuffer* a) => a;

  internal static unsafe std.Allocator* ReturnAllocatorAlt(std.Allocator* a, std.Allocator* _Al) => a;

  internal static unsafe ulong MaxAllocatorSize(std.Allocator* A_0) => 576460752303423487 /*0x07FFFFFFFFFFFFFF*/;

  internal static unsafe std.Allocator* CastVectorProxyToAllocator(std.VectorProxy* a) => (std.Allocator*) a;

  internal static unsafe void CopyRangeWithTag(std.VectorBase* a, std.Element* _First, std.Element* _Last, std.Element* _Dest, std.TagArg __unnamed003) => Module1.UninitializedMove(_First, _Last, _Dest, (std.Allocator*) a);

  internal static unsafe std.Buffer._Bxty* ReturnBxty(std.Buffer._Bxty* a) => a;

  internal static unsafe std.Allocator* CastListProxyToAllocatorAlt(std.ListProxy* a) => (std.Allocator*) a;

  internal static unsafe sbyte** ReturnSbytePtrPtrArg(sbyte** _Arg) => _Arg;

  internal static unsafe std.VectorBase* ReturnVectorBase(std.VectorBase* _Arg) => _Arg;

  internal static unsafe std.EdgeArg* ReturnEdgeArg(std.EdgeArg* _Arg) => _Arg;

  internal static unsafe std.ByteBuffer* ReturnByteBufferArg(std.ByteBuffer* _Arg) => _Arg;

  internal static unsafe void NoopNodeAllocatorPtr(std.NodeAllocator* __unnamed000, std.ListNode** _Ptr)
  {
  }

  internal static unsafe sbyte** ReturnSbytePtrPtrArg2(sbyte** _Arg) => _Arg;

  internal static unsafe std.NodeIterator* ReturnNodeIterator(std.NodeIterator* _Arg) => _Arg;

  internal static unsafe std._Zero_then_variadic_args_t* ReturnZeroTag(std._Zero_then_variadic_args_t* _Arg) => _Arg;

  internal static unsafe sbyte* ReturnSbytePtrArg(sbyte* _Arg) => _Arg;

  internal static unsafe std.ListNode** ReturnListNodePtrPtrArg(std.ListNode** _Arg) => _Arg;

  internal static unsafe long ElementDistance(std.Element** _First, std.Element** _Last) => (*(long*) _Last - *(long*) _First) >> 5;

  internal static unsafe std.Element* CopyRangeReturnDest(std.VectorBase* a, std.Element* _First, std.Element* _Last, std.Element* _Dest) => Module1.UninitializedCopy(_First, _Last, _Dest, (std.Allocator*) a);

  internal static ulong MaxByteOffset(ulong _Count) => _Count * 32UL > 576460752303423487UL ? ulong.MaxValue : _Count * 32UL;

  internal static unsafe std.NodeAllocator* ReturnGp(std.NodeAllocator* a) => a;

  internal static unsafe std.Element* ReturnDmPtrArg(std.Element* _Ptr) => _Ptr;

  internal static unsafe long Distance(std.Element** _First, std.Element** _Last, std.random_access_iterator_tag __unnamed002) => Module1.ElementDistance(_First, _Last);

  internal static unsafe std.Element* ReturnSrc(std.Element* _Src, long __unnamed001) => _Src;

  internal static unsafe std._Unused_parameter* ReturnUnused(std._Unused_parameter* a, std.TagArg* A_1) => a;

  internal static unsafe void AssignIterator(std.Element** _It, std.Element* _UIt) => *(long*) _It = (long) _UIt;

  internal static unsafe std.Allocator* ReturnAllocatorArg(std.Allocator* _Arg) => _Arg;

  internal static unsafe std.ListIteratorLink* ClearHeadBaseReturn(std.ListIteratorLink* a)
  {
    Module1.ClearHeadBase((std.HeadBase*) a);
    return a;
  }

  internal static unsafe std.NodeIterator* CastListBaseToNodeIterator(std.ListBase* a) => (std.NodeIterator*) a;

  internal static unsafe void DeallocateNodeAlt(std.ListBase* a, std.ListNode* _Pnode) => Module1.DeallocateNodeMemory((std.NodeAllocator*) a, _Pnode);

  internal static unsafe std.Element* CastNodeFactoryToElement(std.NodeFactory* a, std.NodeSlot* _Val) => (std.Element*) _Val;

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool LessElement(std.NodeIterator* a, std.Element* _Left, std.Element* _Right) => Module1.CompareElements(_Left, _Right) < 0;

  internal static unsafe std.NodeIterator* CastListIteratorBaseToNodeIterator(std.ListIteratorBase* a) => (std.NodeIterator*) a;

  internal static unsafe std.ListCursor* ClearListCursorReturn(std.ListCursor* a)
  {
    Module1.ClearHeadBase((std.HeadBase*) a);
    return a;
  }

  internal static unsafe std.NodeSlot* ReturnNodeSlotArg(std.NodeSlot* _Arg) => _Arg;

  internal static unsafe std.Element* CastNodeSlotToElement(std.NodeSlot* _Val) => (std.Element*) _Val;

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool LessElementAlt(std.Element* _Left, std.Element* _Right) => Module1.CompareElements(_Left, _Right) < 0;

  internal static unsafe ulong MaxNodeCount(std.NodeFactory* a) => 209622091746699450;

  internal static unsafe ulong MaxNodeCountAlt(std.NodeAllocator* A_0) => 209622091746699450;

  internal static unsafe std.NodeAllocator* CastListBaseToNodeAllocatorAlt(std.ListBase* a) => (std.NodeAllocator*) a;

  internal static unsafe std.ListIterator* CastListIteratorBaseToListIteratorAlt(std.ListIteratorBase* a) => (std.ListIterator*) a;

  internal static unsafe std.NodeAllocator* CastListIteratorToNodeAllocatorAlt(std.ListIterator* a) => (std.NodeAllocator*) a;

  internal static unsafe std.ListNode* ReturnNode(std.NodeFactory* a, std.ListNode* _Node, std.NodeSlot* __unnamed001) => _Node;

  internal static unsafe std.ListIteratorLink* ReturnListIteratorLinkArg(std.ListIteratorLink* _Arg) => _Arg;

  internal static unsafe bool* ReturnBoolPtr(bool* _Arg) => _Arg;

  internal static unsafe std.ListIteratorLink* ReturnListIteratorLinkArgAlt(std.ListIteratorLink* _Arg) => _Arg;

  internal static unsafe void NoopVectorProxyCopy(std.VectorProxy* a, std.VectorProxy* _Right)
  {
  }

  internal static unsafe std.VectorBase* ReturnVectorBaseArg(std.VectorBase* _Arg) => _Arg;

  internal static unsafe std.Element* ReturnElementArgAlt(std.Element* _Arg) => _Arg;

  internal static unsafe std.Allocator* ReturnAllocatorArgAlt(std.Allocator* _Arg) => _Arg;

  internal static unsafe std.VectorBase* ReturnVectorBaseArgAlt(std.VectorBase* _Arg) => _Arg;

  internal static ulong MaxUlongValue() => ulong.MaxValue;

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool EqualChars(sbyte* _Left, sbyte* _Right) => *_Left == *_Right;

  internal static unsafe sbyte ToSbyte(int* _Meta) => (sbyte) * _Meta;

  internal static unsafe int ToInt(sbyte* _Ch) => (byte) *_Ch;

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool EqualInts(int* _Left, int* _Right) => *_Left == *_Right;

  internal static unsafe int NormalizeEof(int* _Meta)
  {
    return *_Meta == -1 ? 0 : *_Meta;
  }

  internal static int EofValue() => -1;

  internal static unsafe std._Container_base0* NullContainerBase(std._Iterator_base0* a) => null;

  internal static unsafe void NoopContainerBase12(std._Container_base12* a)
  {
  }

  internal static unsafe void NoopException(std.exception* A_0)
  {
  }

  internal static unsafe boost.none_t* InitNone(boost.none_t* a, boost.none_t.init_tag A_1) => a;

  internal static unsafe std.CopyHolder* CopyHolderPassThrough(std.CopyHolder* a) => a;

  internal static unsafe boost.optional_ns.in_place_init_t* InitInPlace(boost.optional_ns.in_place_init_t* a, boost.optional_ns.in_place_init_t.init_tag A_1) => a;

  internal static unsafe boost.optional_ns.in_place_init_if_t* InitInPlaceIf(
    boost.optional_ns.in_place_init_if_t* a,
    boost.optional_ns.in_place_init_if_t.init_tag A_1)
  {
    return a;
  }

  internal static unsafe boost.detail.shared_count* ResetSharedCount(boost.detail.shared_count* a)
  {
    *(long*) a = 0L;
    return a;
  }

  internal static unsafe void ReleaseSharedCount(boost.detail.shared_count* a)
  {
    ulong num = (ulong) *(long*) a;
    if (num == 0UL)
      return;
    Module1.ReleaseCountedBase((boost.detail.sp_counted_base*) num);
  }

  internal static unsafe void SwapSharedCount(boost.detail.shared_count* a, boost.detail.shared_count* r)
  {
    boost.detail.sp_counted_base* spCountedBasePtr = (boost.detail.sp_counted_base*) *(long*) r;
    *(long*) r = *(long*) a;
    *(long*) a = (long) spCountedBasePtr;
  }

  internal static void NoopSpAnyPointer(
    boost.detail.sp_any_pointer A_0,
    boost.detail.sp_any_pointer A_1,
    boost.detail.sp_any_pointer A_2)
  {
  }

  internal static unsafe Rectangle2* ReturnRectangle(Rectangle2* a) => a;

  internal static unsafe Color* SetColorRgba(Color* a, uint rgba)
  {
    *(int*) a = (int) rgba;
    return a;
  }

  internal static unsafe void LogMessage(std.Element* message) => Module1.WriteLog(Logger.Level.kDebug, message);

  internal static unsafe void LogJsonMessage(JsonObjectsTracker* a, std.Element* msg) => Module1.WriteLog(Logger.Level.kDebug, msg);

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool IteratorNotEqual(Json.ValueIteratorBase* a, Json.ValueIteratorBase* other) => !Module1.IteratorEquals(a, other);

  internal static unsafe Json.ValueConstIterator* IncrementConstIterator(Json.ValueConstIterator* a)
  {
    Module1.AdvanceIterator((Json.ValueIteratorBase*) a);
    return a;
  }

  internal static unsafe Json.Value* DereferenceConstIterator(Json.ValueConstIterator* a) => Module1.GetIteratorValue((Json.ValueIteratorBase*) a);

  internal static unsafe Json.ValueIterator* IncrementIterator(Json.ValueIterator* a)
  {
    Module1.AdvanceIterator((Json.ValueIteratorBase*) a);
    return a;
  }

  internal static unsafe Json.Value* DereferenceIterator(Json.ValueIterator* a) => Module1.GetIteratorValue((Json.ValueIteratorBase*) a);

  internal static unsafe void DestroyOptionalDetail(boost.OptionalDetailTag* a)
  {
    Module1.DestroyStorage((boost.optional_detail.StorageBase*) a);
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool NotEqualOptionalHolder(std.OptionalHolder* a, std.OptionalHolder* _Right) => *(long*) a != *(long*) _Right;

  internal static unsafe std.OptionalLink* GetOptionalLinkPlus16(std.OptionalIter* a) => (std.OptionalLink*) (*(long*) a + 16L);

  internal static unsafe std.OptionalIter* CopyOptionalCopyToOptionalIter(std.OptionalCopy* a, std.OptionalIter* b)
  {
    *(long*) b = *(long*) a;
    return b;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool NotEqualOptionalKey(std.OptionalKey* a, std.OptionalKey* _Right) => *(long*) a != *(long*) _Right;

  internal static unsafe std.MapFrame* GetMapFramePlus16(std.OptionalLink2* a) => (std.MapFrame*) (*(long*) a + 16L);

  internal static unsafe std.OptionalLink2* CopyOptionalCopy2ToOptionalLink2(std.OptionalCopy2* a, std.OptionalLink2* b)
  {
    *(long*) b = *(long*) a;
    return b;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool NotEqualOptionalEq(std.OptionalEq* a, std.OptionalEq* _Right) => *(long*) a != *(long*) _Right;

  internal static unsafe std.SwapHandle* GetSwapHandlePlus16(std.OptionalIter2* a) => (std.SwapHandle*) (*(long*) a + 16L);

  internal static unsafe std.OptionalIter2* CopyOptionalCopy3ToOptionalIter2(std.OptionalCopy3* a, std.OptionalIter2* b)
  {
    *(long*) b = *(long*) a;
    return b;
  }

  internal static unsafe std.NodeSlot* GetNodeSlotPlus32(std.ListCursor* a) => (std.NodeSlot*) (*(long*) a + 32L);

  internal static unsafe std.ListCursor* CopyNodeFactoryToListCursor(std.NodeFactory* a, std.ListCursor* b)
  {
    *(long*) b = *(long*) a;
    return b;
  }

  internal static unsafe void FinalizeOptionalFinal(std.OptionalFinal* a) => Module1.FreeOptionalFinal(a);

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool NotEqualNodeAny(std.NodeAny* a, std.NodeAny* _Right) => *(long*) a != *(long*) _Right;

  internal static unsafe std.MapFrame* ClearMapFrame(std.MapFrame* a)
  {
    Module1.DestroySgBase((std.SgBase*) a);
    return a;
  }

  internal static unsafe std.OptionalBase* GetOptionalBasePlus32(std.MapFrame* a) => (std.OptionalBase*) (*(long*) a + 32L);

  internal static unsafe std.MapFrame* ResetMapFrame(std.MapFrame* a)
  {
    *(long*) a = 0L;
    return a;
  }

  internal static unsafe std.MapFrame* CopyOptionalCopy4ToMapFrame(std.OptionalCopy4* a, std.MapFrame* b)
  {
    *(long*) b = *(long*) a;
    return b;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool NotEqualOptionalCursor(std.OptionalCursor* a, std.OptionalCursor* _Right) => *(long*) a != *(long*) _Right;

  internal static unsafe std.OptionalCursor* AdvanceOptionalCursor(std.OptionalCursor* a)
  {
    *(long*) a = *(long*) a + 32L;
    return a;
  }

  internal static unsafe std.Element* DerefOptionalCursor(std.OptionalCursor* a) => (std.Element*) *(long*) a;

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool NotEqualMapAny(std.MapAny* a, std.MapAny* _Right) => *(long*) a != *(long*) _Right;

  internal static unsafe boost.OptionalDetailLink* GetOptionalDetailLinkPlus16(std.OptionalLink* a) => (boost.OptionalDetailLink*) (*(long*) a + 16L);

  internal static unsafe std.OptionalLink* ResetOptionalLink(std.OptionalLink* a)
  {
    *(long*) a = 0L;
    return a;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool NotEqualMapOwner(std.MapOwner* a, std.MapOwner* _Right) => *(long*) a != *(long*) _Right;

  internal static unsafe std.PairBase* ClearPairBase(std.PairBase* a)
  {
    Module1.DestroySsBase((std.SsBase*) a);
    return a;
  }

  internal static unsafe std.PairCursor* GetPairCursorPlus32(std.PairBase* a) => (std.PairCursor*) (*(long*) a + 32L);

  internal static unsafe std.PairBase* ResetPairBase(std.PairBase* a)
  {
    *(long*) a = 0L;
    return a;
  }

  internal static unsafe std.PairBase* CopyPairCopyToPairBase(std.PairCopy* a, std.PairBase* b)
  {
    *(long*) b = *(long*) a;
    return b;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool NotEqualMapQueue(std.MapQueue* a, std.MapQueue* _Right) => *(long*) a != *(long*) _Right;

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool EqualMapQueue(std.MapQueue* a, std.MapQueue* _Right) => *(long*) a == *(long*) _Right;

  internal static unsafe std.SwapHandle* ClearSwapHandle(std.SwapHandle* a)
  {
    Module1.DestroySwBase((std.SwBase*) a);
    return a;
  }
}
