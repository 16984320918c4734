/*
 * Pointer-level helpers for native-style containers, smart pointers, GC handles and iterators that
 * Module1 works with through raw addresses. Most helpers treat the first 8 bytes of a struct as
 * one pointer-sized slot. They read, write, zero, compare or offset that slot, or they reinterpret
 * one struct address as another type without moving it. The allocation helpers share one routing
 * rule: zero bytes gives null, fewer than 4096 bytes goes to @new, and 4096 or more goes to
 * AllocateAligned. Element sizes are 32 bytes and ListNode sizes are 88 bytes. The renderer handle
 * slot needs AllocateHandle before any get or set, and FreeHandle last.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using CytaVik;

internal partial class Module1
{
  /// <summary>
  /// Returns the caller-supplied address unchanged and ignores _Size, so the caller owns the
  /// storage and must already have made it large enough for what is constructed there.
  /// </summary>
  internal static unsafe void* AllocateAt(ulong _Size, void* _Where)
  {
    return _Where;
  }

  internal static unsafe void DestroyExceptionPtr(std.exception_ptr* self) => Module1.__ExceptionPtrDestroy(self);

  /// <summary>
  /// Delegates the copy to __ExceptionPtrCopy, then returns self so the call can be chained like an
  /// assignment.
  /// </summary>
  [SpecialName]
  internal static unsafe std.exception_ptr* CopyExceptionPtr(std.exception_ptr* self, std.exception_ptr* _Rhs)
  {
    Module1.__ExceptionPtrCopy(self, _Rhs);
    return self;
  }

  /// <summary>
  /// Uses memmove, so source and destination ranges of _Count bytes may overlap. The result is the
  /// destination pointer cast back to sbyte*.
  /// </summary>
  internal static unsafe sbyte* MoveBytes(sbyte* _First1, sbyte* _First2, ulong _Count) => (sbyte*) Module1.memmove(_First1, _First2, _Count);

  internal static unsafe void CopyByte(sbyte* _Left, sbyte* _Right) => *_Left = *_Right;

  internal static unsafe void DestroyContainerBase(std._Container_base0* self)
  {
  }

  internal static unsafe void AssignContainerBase(std._Container_base0* self, std._Container_base0* _Right)
  {
  }

  internal static unsafe void InitIteratorBase(std._Iterator_base0* self, void* _Parent)
  {
  }

  /// <summary>
  /// Zeroes the first 8 bytes of self and reads nothing from _Right, so afterwards self holds no
  /// pointer whatever _Right held.
  /// </summary>
  [SpecialName]
  internal static unsafe std._Container_base12* AssignEmptyContainer(std._Container_base12* self, std._Container_base12* _Right)
  {
    *(long*) self = 0L;
    return self;
  }

  internal static unsafe void CopyIteratorBase(std._Iterator_base12* self, std._Container_base12* _Parent)
  {
    // A null parent leaves self untouched. Otherwise the parent's first 8 bytes are copied into
    // self, so the iterator shares whatever pointer the container keeps there.
    if (_Parent == null)
      return;
    *(long*) self = *(long*) _Parent;
  }

  [SpecialName]
  internal static unsafe std.CopyHolder* CopyHolderPassThrough(std.CopyHolder* self, std.CopyHolder* _Right) => self;

  internal static long MaxLongValue() => long.MaxValue;

  internal static ulong ReturnCount(ulong _Count) => _Count;

  internal static unsafe void* AllocateBytes(ulong _Bytes) => Module1.@new(_Bytes);

  internal static ulong ReturnLength(ulong _Len) => _Len;

  /// <summary>
  /// Reports failure for every image and rectangle.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool TryDrawImage(GraphicsWrapper* self, Image* img, int x, int y, int width, int height) => false;

  /// <summary>
  /// Both scale getters return 0 for any wrapper.
  /// </summary>
  internal static unsafe float GetScaleX(GraphicsWrapper* self) => 0.0f;

  internal static unsafe float GetScaleY(GraphicsWrapper* self) => 0.0f;

  internal static unsafe void BeginFrame(GraphicsWrapper* self)
  {
  }

  internal static unsafe void EndFrame(GraphicsWrapper* self)
  {
  }

  internal static unsafe void ResetTransform(GraphicsWrapper* self)
  {
  }

  internal static unsafe void SetTransform(GraphicsWrapper* self, Graphics.Transform2Matrix matrix)
  {
  }

  internal static unsafe void MultiplyTransform(GraphicsWrapper* self, Graphics.Transform2Matrix matrix)
  {
  }

  internal static unsafe void ScaleBy(GraphicsWrapper* self, float sx, float sy)
  {
  }

  internal static unsafe void RotateBy(GraphicsWrapper* self, float angle)
  {
  }

  internal static unsafe void TranslateBy(GraphicsWrapper* self, float dx, float dy)
  {
  }

  /// <summary>
  /// The block's first 8 bytes hold the IntPtr form of a GCHandle. This rebuilds the handle from
  /// that value and casts its Target to IGraphicsRenderer, so the slot must hold a live handle from
  /// AllocateHandle. A null target yields a null renderer.
  /// </summary>
  [SecuritySafeCritical]
  internal static unsafe IGraphicsRenderer GetRendererFromHandle(LongBlock8B* self)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(long*) self);
    return (IGraphicsRenderer) gcHandle.Target;
  }

  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe LongBlock8B* SetRendererInHandle(LongBlock8B* self, IGraphicsRenderer t)
  {
    // Replaces only the handle's target. The slot keeps the same handle value, so other copies of
    // the block see the new renderer.
    GCHandle gcHandle = (GCHandle) new IntPtr(*(long*) self);
    gcHandle.Target = t;
    return self;
  }

  /// <summary>
  /// Frees the handle and then zeroes the slot, so the block no longer carries the freed value. Do
  /// not read the slot through GetRendererFromHandle again until AllocateHandle runs.
  /// </summary>
  [DebuggerStepThrough]
  [SecurityCritical]
  internal static unsafe void FreeHandle(LongBlock8B* self)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(long*) self);
    gcHandle.Free();
    *(long*) self = 0L;
  }

  [DebuggerStepThrough]
  [SecuritySafeCritical]
  internal static unsafe LongBlock8B* AllocateHandle(LongBlock8B* self)
  {
    // Allocates with a null target so the handle exists before any renderer is assigned;
    // SetRendererInHandle fills it in later.
    IntPtr num = (IntPtr) GCHandle.Alloc(null);
    *(long*) self = (long) num.ToPointer();
    return self;
  }

  /// <summary>
  /// Gives the stored pointer to the caller and zeroes the slot, so ownership moves out. A later
  /// FreeOwnedPointer on this box passes zero, not the returned pointer.
  /// </summary>
  internal static unsafe sbyte* ReleaseOwnedPointer(msclr.interop.details.HandleBox* self)
  {
    long num = *(long*) self;
    *(long*) self = 0L;
    return (sbyte*) num;
  }

  /// <summary>
  /// Reads the pointer without clearing it, so the box keeps ownership.
  /// </summary>
  internal static unsafe sbyte* PeekOwnedPointer(msclr.interop.details.HandleBox* self) => (sbyte*) *(long*) self;

  /// <summary>
  /// Passes the stored value to FreeNative but leaves it in the slot, so the box still holds the
  /// freed address afterwards.
  /// </summary>
  internal static unsafe void FreeOwnedPointer(msclr.interop.details.HandleBox* self) => Module1.FreeNative(*(long*) self);

  /// <summary>
  /// Overwrites the slot without freeing what it held. If the box already owns memory, call
  /// FreeOwnedPointer or ReleaseOwnedPointer first.
  /// </summary>
  internal static unsafe msclr.interop.details.HandleBox* AllocateOwnedPointer(msclr.interop.details.HandleBox* self, ulong _size)
  {
    *(long*) self = (long) Module1.AllocateNative(_size);
    return self;
  }

  /// <summary>
  /// Both vector helpers here forward self unchanged to the construct and tidy routines that do the
  /// work.
  /// </summary>
  internal static unsafe void PushBackElement(std.VectorBase* self, std.Element* _Val) => Module1.ConstructElements(self, _Val);

  internal static unsafe void ClearElements(std.VectorBase* self) => Module1.TidyElements(self);

  /// <summary>
  /// Treats the array's first 8 bytes as its data pointer and steps 8 bytes per position: _Pos 3
  /// gives base + 24. No bounds check is made.
  /// </summary>
  internal static unsafe Point2* PointerAt(std.PointerArray* self, ulong _Pos) => (Point2*) ((long) (_Pos * 8UL) + *(long*) self);

  /// <summary>
  /// Same addressing as PointerAt with a 4-byte int stride: _Pos 5 gives base + 20.
  /// </summary>
  internal static unsafe int* IntegerAt(std.IntArray* self, ulong _Pos) => (int*) ((long) (_Pos * 4UL) + *(long*) self);

  internal static unsafe boost.exception_detail.error_info_container* GetErrorInfoContainer(boost.exception_detail.ErrorInfoPtr* self) => (boost.exception_detail.error_info_container*) *(long*) self;

  internal static unsafe boost.exception_detail.ErrorInfoPtr* AssignErrorInfo(boost.exception_detail.ErrorInfoPtr* self, boost.exception_detail.ErrorInfoPtr* x)
  {
    // Passes the raw container pointer stored in x to AdoptErrorInfo, which decides how self takes
    // it over. Self is returned for chaining.
    Module1.AdoptErrorInfo(self, *(long*) x);
    return self;
  }

  /// <summary>
  /// Zeroes the stored pointer without releasing whatever it pointed to.
  /// </summary>
  internal static unsafe boost.exception_detail.ErrorInfoPtr* ResetErrorInfo(boost.exception_detail.ErrorInfoPtr* self)
  {
    *(long*) self = 0L;
    return self;
  }

  internal static unsafe void NoopFinalizeStringProxy(std.StringProxy* self)
  {
  }

  internal static unsafe void NoopFinalizeStringBaseAlt(std.StringBaseAlt* self)
  {
  }

  internal static unsafe void NoopFinalizeBuffer(std.Buffer* self)
  {
  }

  /// <summary>
  /// Reinterprets the same address with no byte offset, so both types must start at the same byte.
  /// Every Cast helper in this file works this way.
  /// </summary>
  internal static unsafe std.Allocator* CastToAllocator(std.VectorProxy* self) => (std.Allocator*) self;

  /// <summary>
  /// The head's first 8 bytes hold the head node's address. This helper, GetFirstLink and
  /// GetSecondLink return the link addresses at byte offsets 16, 0 and 8 inside that node.
  /// </summary>
  internal static unsafe std.ListNode** GetSentinelLink(std.ListHead* self) => (std.ListNode**) (*(long*) self + 16L);

  internal static unsafe std.ListNode** GetFirstLink(std.ListHead* self) => (std.ListNode**) *(long*) self;

  internal static unsafe std.ListNode** GetSecondLink(std.ListHead* self) => (std.ListNode**) (*(long*) self + 8L);

  internal static unsafe std.ListHead* CastToListHead(std.ListBase* self) => (std.ListHead*) self;

  /// <summary>
  /// Frees the node whose address sits in the first 8 bytes, which is the head node InitListHead
  /// stored, with the fixed 88-byte node size.
  /// </summary>
  internal static unsafe void DeallocateNodeList(std.ListBase* self) => Module1.DeallocateNodeMemory((std.NodeAllocator*) self, (std.ListNode*) *(long*) self);

  internal static unsafe int** CastToIntPtrPtr(std.IndexTable* self) => (int**) self;

  internal static unsafe Point2** CastToPointerPtr(std.PointerTable* self) => (Point2**) self;

  internal static unsafe void CopyRange(std.VectorBase* self, std.Element* _First, std.Element* _Last)
  {
  }

  internal static unsafe void FinalizeBxty(std.Buffer._Bxty* self)
  {
  }

  internal static unsafe std.ByteBuffer* ReturnAllocatorRef(std.ByteBuffer* self, std.ByteBuffer* _Al) => self;

  internal static unsafe std.Buffer* CastToBuffer(std.StringProxy* self) => (std.Buffer*) self;

  internal static unsafe std.Buffer* CastToBufferAlt(std.StringProxy* self) => (std.Buffer*) self;

  internal static unsafe std.ByteBuffer* CastToByteBuffer(std.StringProxy* self) => (std.ByteBuffer*) self;

  internal static unsafe std.ByteBuffer* CastToByteBufferAlt(std.StringProxy* self) => (std.ByteBuffer*) self;

  internal static unsafe void NoopStringProxy(std.StringProxy* self)
  {
  }

  /// <summary>
  /// Returns long.MaxValue widened to ulong, regardless of the element.
  /// </summary>
  internal static unsafe ulong MaxBytesValue(std.Element* self) => long.MaxValue;

  internal static unsafe ulong* LargerPointer(ulong* _Left, ulong* _Right)
  {
    // Ties return _Left: with both values 7, _Left is chosen.
    return *_Left >= *_Right ? _Left : _Right;
  }

  internal static unsafe sbyte* AllocateBuffer(std.ByteBuffer* self, ulong _Count)
  {
    void* voidPtr;
    // A count of 4096 bytes or more goes to AllocateAligned. Smaller counts use @new, and zero
    // returns null with no allocation. For example, 100 bytes goes through @new.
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

  internal static unsafe std.Allocator* CastListProxyToAllocator(std.ListProxy* self) => (std.Allocator*) self;

  internal static unsafe std.Element** CastVectorProxyToElementPtr(std.VectorProxy* self) => (std.Element**) self;

  internal static unsafe std.ListEnd* CastVectorProxyToListEnd(std.VectorProxy* self) => (std.ListEnd*) self;

  internal static unsafe void NoopVectorProxy(std.VectorProxy* self)
  {
  }

  internal static unsafe std.ListIterator* CastListIteratorBaseToListIterator(std.ListIteratorBase* self) => (std.ListIterator*) self;

  internal static unsafe std.ListHead* CastListIteratorToListHead(std.ListIterator* self) => (std.ListHead*) self;

  internal static unsafe std.NodeAllocator* CastListBaseToNodeAllocator(std.ListBase* self) => (std.NodeAllocator*) self;

  internal static unsafe void DeallocateNode(std.ListBase* self, std.ListNode* _Pnode) => Module1.DeallocateNodeMemory((std.NodeAllocator*) self, _Pnode);

  internal static unsafe std.ListIteratorLink* CopyPointerToIter(std.NodeFactory* self, std.ListIteratorLink* b)
  {
    *(long*) b = *(long*) self;
    return b;
  }

  internal static unsafe std.TableView* CastIndexTableToTableView(std.IndexTable* self) => (std.TableView*) self;

  internal static unsafe std.TableEnd* CastPointerTableToTableEnd(std.PointerTable* self) => (std.TableEnd*) self;

  internal static unsafe void AssignRange(std.VectorBase* self, std.Element* _First, std.Element* _Last) => Module1.DestroyRange(_First, _Last, (std.Allocator*) self);

  internal static unsafe std.Buffer* CastStringBaseAltToBuffer(std.StringBaseAlt* self) => (std.Buffer*) self;

  internal static unsafe std.Buffer* CastStringBaseAltToBufferAlt(std.StringBaseAlt* self) => (std.Buffer*) self;

  internal static unsafe std.ByteBuffer* CastStringBaseAltToByteBuffer(std.StringBaseAlt* self) => (std.ByteBuffer*) self;

  internal static unsafe std.ByteBuffer* CastStringBaseAltToByteBufferAlt(std.StringBaseAlt* self) => (std.ByteBuffer*) self;

  /// <summary>
  /// Byte buffers report ulong.MaxValue, so this limit rejects no count.
  /// </summary>
  internal static unsafe ulong MaxSizeValue(std.ByteBuffer* allocator) => ulong.MaxValue;

  internal static unsafe std.ListEnd* CastListProxyToListEnd(std.ListProxy* self) => (std.ListEnd*) self;

  internal static unsafe std.Element** CastVectorProxyToElementPtrAlt(std.VectorProxy* self) => (std.Element**) self;

  internal static unsafe std.ListEnd* CastVectorProxyToListEndAlt(std.VectorProxy* self) => (std.ListEnd*) self;

  internal static unsafe std.NodeAllocator* CastListIteratorToNodeAllocator(std.ListIterator* self) => (std.NodeAllocator*) self;

  /// <summary>
  /// Cursors compare only the node pointer in their first 8 bytes.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool NotEqualListCursor(std.ListCursor* self, std.ListCursor* _Right) => *(long*) self != *(long*) _Right;

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool EqualListCursor(std.ListCursor* self, std.ListCursor* _Right) => *(long*) self == *(long*) _Right;

  /// <summary>
  /// Stores only the node pointer; _Plist is not recorded.
  /// </summary>
  internal static unsafe std.ListIteratorLink* InitNodeLink(std.ListIteratorLink* self, std.ListNode* _Pnode, std.ListHead* _Plist)
  {
    *(long*) self = (long) _Pnode;
    return self;
  }

  /// <summary>
  /// Stores the new head node's address in the first 8 bytes, the slot that the link getters and
  /// DeallocateNodeList read later.
  /// </summary>
  internal static unsafe void InitListHead(std.ListBase* self) => *(long*) self = (long) Module1.AllocateHeadNode(self);

  internal static unsafe std.TableView* CastTableProxyToTableView(std.TableProxy* self) => (std.TableView*) self;

  internal static unsafe std.TableEnd* CastTableProxyAltToTableEnd(std.TableProxyAlt* self) => (std.TableEnd*) self;

  internal static unsafe std.ListEnd* CastListProxyToListEndAlt(std.ListProxy* self) => (std.ListEnd*) self;

  internal static unsafe std.ListCursor* ClearListCursor(std.ListCursor* self)
  {
    Module1.ResetHeadBase((std.HeadBase*) self);
    return self;
  }

  internal static unsafe std.ListCursor* InitListCursor(std.ListCursor* self, std.ListNode* _Pnode, std.ListHead* _Plist)
  {
    *(long*) self = (long) _Pnode;
    return self;
  }

  internal static unsafe std.HeadBase* InitHeadBase(std.HeadBase* self, std.ListNode* _Pnode, std.ListHead* _Plist)
  {
    *(long*) self = (long) _Pnode;
    return self;
  }

  internal static unsafe std.ListNode* AllocateNodes(std.NodeAllocator* self, ulong _Count)
  {
    // Each node takes 88 bytes. 209622091746699450 is ulong.MaxValue divided by 88, rounded down,
    // so a larger count would wrap the product; such counts request ulong.MaxValue bytes instead.
    // Example: 3 nodes request 264 bytes through @new, and 50 nodes request 4400 bytes through
    // AllocateAligned.
    ulong num = _Count * 88UL;
    if (209622091746699450UL < _Count)
      num = ulong.MaxValue;
    void* ptr = num >= 4096UL ? Module1.AllocateAligned(num) : (num != 0UL ? Module1.@new(num) : null);
    return (std.ListNode*) ptr;
  }

  internal static unsafe std.Element* ReturnElementArg(std.Element* _Arg) => _Arg;

  internal static unsafe std.Element* ReturnElementValue(std.Element* _Arg) => _Arg;

  internal static unsafe std.Element* ReturnElementPtr(std.Element* _Ptr) => _Ptr;

  internal static unsafe void AssignElementAt(std.Allocator* allocator, std.Element* _Ptr, std.Element* _Val) => Module1.ConstructElement(_Ptr, _Val);

  internal static unsafe ulong* SmallerPointer(ulong* _Left, ulong* _Right)
  {
    // Ties return _Left here too: 4 and 4 pick _Left, and 3 and 9 pick the pointer to 3.
    return *_Right >= *_Left ? _Left : _Right;
  }

  internal static unsafe sbyte* ReturnSbytePtr(sbyte* _Ptr) => _Ptr;

  internal static unsafe std.ByteBuffer* ReturnByteBuffer(std.ByteBuffer* _Arg) => _Arg;

  internal static unsafe std.NodeSlot* ReturnNodeSlot(std.NodeSlot* _Val) => _Val;

  /// <summary>
  /// Deletes with the same 88-byte size that AllocateNodes uses per node.
  /// </summary>
  internal static unsafe void DeallocateNodeMemory(std.NodeAllocator* _Al, std.ListNode* _Ptr) => Module1.@delete(_Ptr, 88UL);

  internal static unsafe sbyte** ReturnSbytePtrPtr(sbyte** _Val) => _Val;

  internal static unsafe void NoopByteBufferSbytePtr(std.ByteBuffer* allocator, sbyte** _Ptr)
  {
  }

  internal static unsafe void AssignSbytePtr(std.ByteBuffer* allocator, sbyte** _Ptr, sbyte** _Val) => *_Ptr = *_Val;

  internal static unsafe std.Buffer* ReturnBuffer(std.Buffer* _Val) => _Val;

  /// <summary>
  /// Same size routing as AllocateBuffer, applied to a raw byte count.
  /// </summary>
  internal static unsafe void* AllocateRaw(ulong _Bytes) => _Bytes >= 4096UL ? Module1.AllocateAligned(_Bytes) : (_Bytes != 0UL ? Module1.@new(_Bytes) : null);

  internal static unsafe std.ListHead* ReturnListHead(std.ListHead* _Val) => _Val;

  /// <summary>
  /// Exchanges the two bytes through a temporary. Passing the same address twice leaves the byte
  /// unchanged.
  /// </summary>
  internal static unsafe void SwapSbyte(sbyte* _Left, sbyte* _Right)
  {
    sbyte num = *_Left;
    *_Left = *_Right;
    *_Right = num;
  }

  internal static unsafe std.ListNode** ReturnListNodePtrPtr(std.ListNode** _Val) => _Val;

  internal static unsafe void AssignListNodePtr(std.NodeAllocator* allocator, std.ListNode** _Ptr, std.ListNode** _Val) => *_Ptr = *_Val;

  /// <summary>
  /// Multiplies by the 88-byte node size and returns ulong.MaxValue when the product is above
  /// 209622091746699450. For example, 2 gives 176.
  /// </summary>
  internal static ulong MaxCountBytes(ulong _Count) => _Count * 88UL > 209622091746699450UL ? ulong.MaxValue : _Count * 88UL;

  /// <summary>
  /// Reinterprets the vector base as its allocator and moves the range through UninitializedMove.
  /// The two helpers below work the same way.
  /// </summary>
  internal static unsafe void CopyRangeTo(std.VectorBase* self, std.Element* _First, std.Element* _Last, std.Element* _Dest) => Module1.UninitializedMove(_First, _Last, _Dest, (std.Allocator*) self);

  internal static unsafe std.Element* CopyRangeReturnEnd(std.VectorBase* self, std.Element* _First, std.Element* _Last, std.Element* _Dest) => Module1.UninitializedMove(_First, _Last, _Dest, (std.Allocator*) self);

  /// <summary>
  /// 576460752303423487 is ulong.MaxValue divided by 32, rounded down; 32 bytes is the Element size
  /// used by AllocateElements and ElementDistance.
  /// </summary>
  internal static unsafe ulong MaxAllocSize(std.VectorBase* self) => 576460752303423487 /*0x07FFFFFFFFFFFFFF*/;

  internal static unsafe std.Element* AllocateElements(std.Allocator* self, ulong _Count)
  {
    // 32 bytes per Element. Counts above 576460752303423487 would wrap the product, so they
    // request ulong.MaxValue bytes. Example: 10 elements request 320 bytes through @new, and 200
    // elements request 6400 bytes through AllocateAligned.
    ulong num = _Count * 32UL;
    if (576460752303423487UL < _Count)
      num = ulong.MaxValue;
    void* ptr = num >= 4096UL ? Module1.AllocateAligned(num) : (num != 0UL ? Module1.@new(num) : null);
    return (std.Element*) ptr;
  }

  internal static unsafe std.Allocator* ReturnAllocator(std.Allocator* self) => self;

  internal static unsafe std.ByteBuffer* ReturnByteBufferAlt(std.ByteBuffer* self) => self;

  internal static unsafe std.Allocator* ReturnAllocatorAlt(std.Allocator* self, std.Allocator* _Al) => self;

  internal static unsafe ulong MaxAllocatorSize(std.Allocator* allocator) => 576460752303423487 /*0x07FFFFFFFFFFFFFF*/;

  internal static unsafe std.Allocator* CastVectorProxyToAllocator(std.VectorProxy* self) => (std.Allocator*) self;

  internal static unsafe void CopyRangeWithTag(std.VectorBase* self, std.Element* _First, std.Element* _Last, std.Element* _Dest, std.TagArg tag) => Module1.UninitializedMove(_First, _Last, _Dest, (std.Allocator*) self);

  internal static unsafe std.Buffer._Bxty* ReturnBxty(std.Buffer._Bxty* self) => self;

  internal static unsafe std.Allocator* CastListProxyToAllocatorAlt(std.ListProxy* self) => (std.Allocator*) self;

  internal static unsafe sbyte** ReturnSbytePtrPtrArg(sbyte** _Arg) => _Arg;

  internal static unsafe std.VectorBase* ReturnVectorBase(std.VectorBase* _Arg) => _Arg;

  internal static unsafe std.EdgeArg* ReturnEdgeArg(std.EdgeArg* _Arg) => _Arg;

  internal static unsafe std.ByteBuffer* ReturnByteBufferArg(std.ByteBuffer* _Arg) => _Arg;

  internal static unsafe void NoopNodeAllocatorPtr(std.NodeAllocator* allocator, std.ListNode** _Ptr)
  {
  }

  internal static unsafe sbyte** ReturnSbytePtrPtrArg2(sbyte** _Arg) => _Arg;

  internal static unsafe std.NodeIterator* ReturnNodeIterator(std.NodeIterator* _Arg) => _Arg;

  internal static unsafe std._Zero_then_variadic_args_t* ReturnZeroTag(std._Zero_then_variadic_args_t* _Arg) => _Arg;

  internal static unsafe sbyte* ReturnSbytePtrArg(sbyte* _Arg) => _Arg;

  internal static unsafe std.ListNode** ReturnListNodePtrPtrArg(std.ListNode** _Arg) => _Arg;

  /// <summary>
  /// Subtracts the two stored addresses and shifts right by 5, which divides the byte gap by the
  /// 32-byte Element size. Addresses 96 bytes apart give 3.
  /// </summary>
  internal static unsafe long ElementDistance(std.Element** _First, std.Element** _Last) => (*(long*) _Last - *(long*) _First) >> 5;

  /// <summary>
  /// Unlike CopyRangeTo and CopyRangeReturnEnd, this goes through UninitializedCopy rather than
  /// UninitializedMove.
  /// </summary>
  internal static unsafe std.Element* CopyRangeReturnDest(std.VectorBase* self, std.Element* _First, std.Element* _Last, std.Element* _Dest) => Module1.UninitializedCopy(_First, _Last, _Dest, (std.Allocator*) self);

  /// <summary>
  /// Multiplies by the 32-byte Element size and returns ulong.MaxValue when the product is above
  /// the Element limit. For example, 4 gives 128.
  /// </summary>
  internal static ulong MaxByteOffset(ulong _Count) => _Count * 32UL > 576460752303423487UL ? ulong.MaxValue : _Count * 32UL;

  internal static unsafe std.NodeAllocator* ReturnGp(std.NodeAllocator* self) => self;

  internal static unsafe std.Element* ReturnDmPtrArg(std.Element* _Ptr) => _Ptr;

  /// <summary>
  /// Ignores the tag and uses the 32-byte stride arithmetic of ElementDistance.
  /// </summary>
  internal static unsafe long Distance(std.Element** _First, std.Element** _Last, std.random_access_iterator_tag tag) => Module1.ElementDistance(_First, _Last);

  internal static unsafe std.Element* ReturnSrc(std.Element* _Src, long offset) => _Src;

  internal static unsafe std._Unused_parameter* ReturnUnused(std._Unused_parameter* self, std.TagArg* tag) => self;

  internal static unsafe void AssignIterator(std.Element** _It, std.Element* _UIt) => *(long*) _It = (long) _UIt;

  internal static unsafe std.Allocator* ReturnAllocatorArg(std.Allocator* _Arg) => _Arg;

  internal static unsafe std.ListIteratorLink* ClearHeadBaseReturn(std.ListIteratorLink* self)
  {
    Module1.ClearHeadBase((std.HeadBase*) self);
    return self;
  }

  internal static unsafe std.NodeIterator* CastListBaseToNodeIterator(std.ListBase* self) => (std.NodeIterator*) self;

  internal static unsafe void DeallocateNodeAlt(std.ListBase* self, std.ListNode* _Pnode) => Module1.DeallocateNodeMemory((std.NodeAllocator*) self, _Pnode);

  internal static unsafe std.Element* CastNodeFactoryToElement(std.NodeFactory* self, std.NodeSlot* _Val) => (std.Element*) _Val;

  /// <summary>
  /// True only when CompareElements reports a negative result, so equal elements give false and the
  /// ordering stays strict.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool LessElement(std.NodeIterator* self, std.Element* _Left, std.Element* _Right) => Module1.CompareElements(_Left, _Right) < 0;

  internal static unsafe std.NodeIterator* CastListIteratorBaseToNodeIterator(std.ListIteratorBase* self) => (std.NodeIterator*) self;

  internal static unsafe std.ListCursor* ClearListCursorReturn(std.ListCursor* self)
  {
    Module1.ClearHeadBase((std.HeadBase*) self);
    return self;
  }

  internal static unsafe std.NodeSlot* ReturnNodeSlotArg(std.NodeSlot* _Arg) => _Arg;

  internal static unsafe std.Element* CastNodeSlotToElement(std.NodeSlot* _Val) => (std.Element*) _Val;

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool LessElementAlt(std.Element* _Left, std.Element* _Right) => Module1.CompareElements(_Left, _Right) < 0;

  /// <summary>
  /// The same 88-byte node limit that AllocateNodes checks against.
  /// </summary>
  internal static unsafe ulong MaxNodeCount(std.NodeFactory* self) => 209622091746699450;

  internal static unsafe ulong MaxNodeCountAlt(std.NodeAllocator* allocator) => 209622091746699450;

  internal static unsafe std.NodeAllocator* CastListBaseToNodeAllocatorAlt(std.ListBase* self) => (std.NodeAllocator*) self;

  internal static unsafe std.ListIterator* CastListIteratorBaseToListIteratorAlt(std.ListIteratorBase* self) => (std.ListIterator*) self;

  internal static unsafe std.NodeAllocator* CastListIteratorToNodeAllocatorAlt(std.ListIterator* self) => (std.NodeAllocator*) self;

  internal static unsafe std.ListNode* ReturnNode(std.NodeFactory* self, std.ListNode* _Node, std.NodeSlot* value) => _Node;

  internal static unsafe std.ListIteratorLink* ReturnListIteratorLinkArg(std.ListIteratorLink* _Arg) => _Arg;

  internal static unsafe bool* ReturnBoolPtr(bool* _Arg) => _Arg;

  internal static unsafe std.ListIteratorLink* ReturnListIteratorLinkArgAlt(std.ListIteratorLink* _Arg) => _Arg;

  internal static unsafe void NoopVectorProxyCopy(std.VectorProxy* self, std.VectorProxy* _Right)
  {
  }

  internal static unsafe std.VectorBase* ReturnVectorBaseArg(std.VectorBase* _Arg) => _Arg;

  internal static unsafe std.Element* ReturnElementArgAlt(std.Element* _Arg) => _Arg;

  internal static unsafe std.Allocator* ReturnAllocatorArgAlt(std.Allocator* _Arg) => _Arg;

  internal static unsafe std.VectorBase* ReturnVectorBaseArgAlt(std.VectorBase* _Arg) => _Arg;

  internal static ulong MaxUlongValue() => ulong.MaxValue;

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool EqualChars(sbyte* _Left, sbyte* _Right) => *_Left == *_Right;

  /// <summary>
  /// Keeps only the low 8 bits: 300 becomes 44.
  /// </summary>
  internal static unsafe sbyte ToSbyte(int* _Meta) => (sbyte) * _Meta;

  /// <summary>
  /// Converts through byte, so the sbyte -1 becomes 255 and never matches EofValue's -1.
  /// </summary>
  internal static unsafe int ToInt(sbyte* _Ch) => (byte) *_Ch;

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool EqualInts(int* _Left, int* _Right) => *_Left == *_Right;

  internal static unsafe int NormalizeEof(int* _Meta)
  {
    // Maps the -1 end marker to 0 and leaves every other value unchanged.
    return *_Meta == -1 ? 0 : *_Meta;
  }

  internal static int EofValue() => -1;

  internal static unsafe std._Container_base0* NullContainerBase(std._Iterator_base0* self) => null;

  internal static unsafe void NoopContainerBase12(std._Container_base12* self)
  {
  }

  internal static unsafe void NoopException(std.exception* self)
  {
  }

  internal static unsafe boost.none_t* InitNone(boost.none_t* self, boost.none_t.init_tag tag) => self;

  internal static unsafe std.CopyHolder* CopyHolderPassThrough(std.CopyHolder* self) => self;

  internal static unsafe boost.optional_ns.in_place_init_t* InitInPlace(boost.optional_ns.in_place_init_t* self, boost.optional_ns.in_place_init_t.init_tag tag) => self;

  internal static unsafe boost.optional_ns.in_place_init_if_t* InitInPlaceIf(
    boost.optional_ns.in_place_init_if_t* self,
    boost.optional_ns.in_place_init_if_t.init_tag tag)
  {
    return self;
  }

  /// <summary>
  /// Clears the pointer without releasing the count it pointed to. Call ReleaseSharedCount first
  /// when a count is held.
  /// </summary>
  internal static unsafe boost.detail.shared_count* ResetSharedCount(boost.detail.shared_count* self)
  {
    *(long*) self = 0L;
    return self;
  }

  internal static unsafe void ReleaseSharedCount(boost.detail.shared_count* self)
  {
    ulong num = (ulong) *(long*) self;
    // A zero pointer means no count is held, so nothing is released.
    if (num == 0UL)
      return;
    Module1.ReleaseCountedBase((boost.detail.sp_counted_base*) num);
  }

  internal static unsafe void SwapSharedCount(boost.detail.shared_count* self, boost.detail.shared_count* r)
  {
    // Swaps the two count pointers through a temporary without touching any counts, so ownership
    // moves but no references are added or dropped.
    boost.detail.sp_counted_base* spCountedBasePtr = (boost.detail.sp_counted_base*) *(long*) r;
    *(long*) r = *(long*) self;
    *(long*) self = (long) spCountedBasePtr;
  }

  internal static void NoopSpAnyPointer(
    boost.detail.sp_any_pointer A_0,
    boost.detail.sp_any_pointer A_1,
    boost.detail.sp_any_pointer A_2)
  {
  }

  internal static unsafe Rectangle2* ReturnRectangle(Rectangle2* self) => self;

  /// <summary>
  /// Stores the 32-bit value bit for bit in the first 4 bytes. Values above int.MaxValue become
  /// negative ints with the same bits.
  /// </summary>
  internal static unsafe Color* SetColorRgba(Color* self, uint rgba)
  {
    *(int*) self = (int) rgba;
    return self;
  }

  internal static unsafe void LogMessage(std.Element* message) => Module1.WriteLog(Logger.Level.kDebug, message);

  /// <summary>
  /// Logs at debug level the same way LogMessage does; the tracker is not read.
  /// </summary>
  internal static unsafe void LogJsonMessage(JsonObjectsTracker* self, std.Element* msg) => Module1.WriteLog(Logger.Level.kDebug, msg);

  /// <summary>
  /// Defined as the negation of IteratorEquals, so the two always agree.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool IteratorNotEqual(Json.ValueIteratorBase* self, Json.ValueIteratorBase* other) => !Module1.IteratorEquals(self, other);

  internal static unsafe Json.ValueConstIterator* IncrementConstIterator(Json.ValueConstIterator* self)
  {
    // Advances through the shared iterator base and returns self for chaining. IncrementIterator
    // below works the same way.
    Module1.AdvanceIterator((Json.ValueIteratorBase*) self);
    return self;
  }

  internal static unsafe Json.Value* DereferenceConstIterator(Json.ValueConstIterator* self) => Module1.GetIteratorValue((Json.ValueIteratorBase*) self);

  internal static unsafe Json.ValueIterator* IncrementIterator(Json.ValueIterator* self)
  {
    Module1.AdvanceIterator((Json.ValueIteratorBase*) self);
    return self;
  }

  internal static unsafe Json.Value* DereferenceIterator(Json.ValueIterator* self) => Module1.GetIteratorValue((Json.ValueIteratorBase*) self);

  internal static unsafe void DestroyOptionalDetail(boost.OptionalDetailTag* self)
  {
    Module1.DestroyStorage((boost.optional_detail.StorageBase*) self);
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool NotEqualOptionalHolder(std.OptionalHolder* self, std.OptionalHolder* _Right) => *(long*) self != *(long*) _Right;

  /// <summary>
  /// Returns the address 16 bytes past the pointer held in the first slot. The other Plus16 and
  /// Plus32 getters use the same arithmetic with their offsets.
  /// </summary>
  internal static unsafe std.OptionalLink* GetOptionalLinkPlus16(std.OptionalIter* self) => (std.OptionalLink*) (*(long*) self + 16L);

  /// <summary>
  /// Copies self's first slot into b and returns b, not self. The other Copy…To helpers follow the
  /// same pattern.
  /// </summary>
  internal static unsafe std.OptionalIter* CopyOptionalCopyToOptionalIter(std.OptionalCopy* self, std.OptionalIter* b)
  {
    *(long*) b = *(long*) self;
    return b;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool NotEqualOptionalKey(std.OptionalKey* self, std.OptionalKey* _Right) => *(long*) self != *(long*) _Right;

  internal static unsafe std.MapFrame* GetMapFramePlus16(std.OptionalLink2* self) => (std.MapFrame*) (*(long*) self + 16L);

  internal static unsafe std.OptionalLink2* CopyOptionalCopy2ToOptionalLink2(std.OptionalCopy2* self, std.OptionalLink2* b)
  {
    *(long*) b = *(long*) self;
    return b;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool NotEqualOptionalEq(std.OptionalEq* self, std.OptionalEq* _Right) => *(long*) self != *(long*) _Right;

  internal static unsafe std.SwapHandle* GetSwapHandlePlus16(std.OptionalIter2* self) => (std.SwapHandle*) (*(long*) self + 16L);

  internal static unsafe std.OptionalIter2* CopyOptionalCopy3ToOptionalIter2(std.OptionalCopy3* self, std.OptionalIter2* b)
  {
    *(long*) b = *(long*) self;
    return b;
  }

  /// <summary>
  /// The cursor's node address plus 32 bytes locates the node slot.
  /// </summary>
  internal static unsafe std.NodeSlot* GetNodeSlotPlus32(std.ListCursor* self) => (std.NodeSlot*) (*(long*) self + 32L);

  internal static unsafe std.ListCursor* CopyNodeFactoryToListCursor(std.NodeFactory* self, std.ListCursor* b)
  {
    *(long*) b = *(long*) self;
    return b;
  }

  internal static unsafe void FinalizeOptionalFinal(std.OptionalFinal* self) => Module1.FreeOptionalFinal(self);

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool NotEqualNodeAny(std.NodeAny* self, std.NodeAny* _Right) => *(long*) self != *(long*) _Right;

  internal static unsafe std.MapFrame* ClearMapFrame(std.MapFrame* self)
  {
    // Destroys through DestroySgBase but leaves the pointer slot as it was; ResetMapFrame is what
    // zeroes it.
    Module1.DestroySgBase((std.SgBase*) self);
    return self;
  }

  internal static unsafe std.OptionalBase* GetOptionalBasePlus32(std.MapFrame* self) => (std.OptionalBase*) (*(long*) self + 32L);

  internal static unsafe std.MapFrame* ResetMapFrame(std.MapFrame* self)
  {
    *(long*) self = 0L;
    return self;
  }

  internal static unsafe std.MapFrame* CopyOptionalCopy4ToMapFrame(std.OptionalCopy4* self, std.MapFrame* b)
  {
    *(long*) b = *(long*) self;
    return b;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool NotEqualOptionalCursor(std.OptionalCursor* self, std.OptionalCursor* _Right) => *(long*) self != *(long*) _Right;

  /// <summary>
  /// Moves the cursor forward by one 32-byte Element, the stride ElementDistance divides by.
  /// DerefOptionalCursor then reads the new current address.
  /// </summary>
  internal static unsafe std.OptionalCursor* AdvanceOptionalCursor(std.OptionalCursor* self)
  {
    *(long*) self = *(long*) self + 32L;
    return self;
  }

  internal static unsafe std.Element* DerefOptionalCursor(std.OptionalCursor* self) => (std.Element*) *(long*) self;

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool NotEqualMapAny(std.MapAny* self, std.MapAny* _Right) => *(long*) self != *(long*) _Right;

  internal static unsafe boost.OptionalDetailLink* GetOptionalDetailLinkPlus16(std.OptionalLink* self) => (boost.OptionalDetailLink*) (*(long*) self + 16L);

  /// <summary>
  /// Zeroes the link without destroying what it referenced.
  /// </summary>
  internal static unsafe std.OptionalLink* ResetOptionalLink(std.OptionalLink* self)
  {
    *(long*) self = 0L;
    return self;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool NotEqualMapOwner(std.MapOwner* self, std.MapOwner* _Right) => *(long*) self != *(long*) _Right;

  internal static unsafe std.PairBase* ClearPairBase(std.PairBase* self)
  {
    // Destroys through DestroySsBase without clearing the slot; ResetPairBase does the zeroing.
    Module1.DestroySsBase((std.SsBase*) self);
    return self;
  }

  internal static unsafe std.PairCursor* GetPairCursorPlus32(std.PairBase* self) => (std.PairCursor*) (*(long*) self + 32L);

  internal static unsafe std.PairBase* ResetPairBase(std.PairBase* self)
  {
    *(long*) self = 0L;
    return self;
  }

  internal static unsafe std.PairBase* CopyPairCopyToPairBase(std.PairCopy* self, std.PairBase* b)
  {
    *(long*) b = *(long*) self;
    return b;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool NotEqualMapQueue(std.MapQueue* self, std.MapQueue* _Right) => *(long*) self != *(long*) _Right;

  /// <summary>
  /// Equality and inequality here compare only the first 8-byte slot of each queue.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool EqualMapQueue(std.MapQueue* self, std.MapQueue* _Right) => *(long*) self == *(long*) _Right;

  internal static unsafe std.SwapHandle* ClearSwapHandle(std.SwapHandle* self)
  {
    // Hands the handle to DestroySwBase and returns self so the call can be chained.
    Module1.DestroySwBase((std.SwBase*) self);
    return self;
  }
}
