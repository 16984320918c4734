/*
 * Supplies the low-level helpers behind a JSON value and path library and a native media receiver.
 * They cover fixed-size block allocation and release for several element types, pointer-range
 * copying and counting, node and element address arithmetic, stream-flag and open-mode
 * translation, and module-load error reporting. The allocators share one pattern: multiply the
 * count by the element size, clamp counts that would overflow to ulong.MaxValue, send large
 * requests to AllocateAligned and small ones to @new. The media callbacks read an opaque
 * client_data pointer whose first eight bytes hold a GCHandle to a managed sink, and forward each
 * event only while a sink is attached. The SinkHolder helpers allocate, read, retarget and free
 * that same handle, so it must be allocated before any callback or accessor reads it.
 */
using System;
using System.Diagnostics;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
	/// <summary>
	/// jcc receives self before the first eight bytes of self are overwritten with the 64-bit value
	/// it returns.
	/// </summary>
	internal static unsafe void StoreCurrentValue(std.zb* self)
	{
		*(long*)self = (long)jcc(self);
	}

	internal static unsafe std.zf* CastToZf(std.zm* self)
	{
		return (std.zf*)self;
	}

	internal static unsafe std.zi* CastToZi(std.zn* self)
	{
		return (std.zi*)self;
	}

	internal static unsafe std.yx* AllocateYxBlock(std.za* self, ulong _Count)
	{
		ulong size = _Count * 72;
		void* block;
		if (256204778801521550uL < _Count)
		{
			size = ulong.MaxValue;
			block = AllocateAligned(size);
		}
		else if (size >= 4096)
		{
			block = AllocateAligned(size);
		}
		else if (size != 0)
		{
			block = @new(size);
		}
		else
		{
			block = null;
		}
		return (std.yx*)block;
	}

	internal static unsafe void SwapInts(int* _Left, int* _Right)
	{
		int temp = *_Left;
		*_Left = *_Right;
		*_Right = temp;
	}

	internal static unsafe void SwapCharPointers(sbyte** _Left, sbyte** _Right)
	{
		sbyte* temp = *_Left;
		*_Left = *_Right;
		*_Right = temp;
	}

	/// <summary>
	/// Copies the position into a local yj, lets iyj fill result, and returns that same result
	/// pointer so the call can be chained.
	/// </summary>
	internal static unsafe std.yk* InsertAt(std.yl* self, std.yk* result, std.yk _Where)
	{
		std.yj _Next = _Where;
		iyj(self, result, _Next);
		return result;
	}

	/// <summary>
	/// Identity helper that returns its argument unchanged; the other Keep methods in this class
	/// have the same form.
	/// </summary>
	internal static unsafe std.yy* KeepYy(std.yy* _Val)
	{
		return _Val;
	}

	internal static unsafe std.zf* KeepZf(std.zf* _Val)
	{
		return _Val;
	}

	internal static unsafe Json.PathArgument* KeepPathArgument(Json.PathArgument* _Arg)
	{
		return _Arg;
	}

	internal static unsafe Json.PathArgument* KeepPathArgumentRef(Json.PathArgument* _Arg)
	{
		return _Arg;
	}

	internal static unsafe Json.PathArgument* KeepPathArgumentPtr(Json.PathArgument* _Ptr)
	{
		return _Ptr;
	}

	internal static unsafe Json.PathArgument* KeepPathArgumentValue(Json.PathArgument* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.zi* KeepZi(std.zi* _Val)
	{
		return _Val;
	}

	internal static unsafe Json.PathArgument** KeepPathArgumentPtrs(Json.PathArgument** _Arg)
	{
		return _Arg;
	}

	internal static unsafe Json.PathArgument** KeepPathArgumentPtrsRef(Json.PathArgument** _Arg)
	{
		return _Arg;
	}

	internal static unsafe Json.PathArgument** KeepPathArgumentPtrsCopy(Json.PathArgument** _Ptr)
	{
		return _Ptr;
	}

	/// <summary>
	/// Copies the eight-byte pointer value held at _Other into _Ptr; _Pad is not read.
	/// </summary>
	internal static unsafe void CopyPathArgumentPtr(std.zj* _Pad, Json.PathArgument** _Ptr, Json.PathArgument** _Other)
	{
		*(long*)_Ptr = *(long*)_Other;
	}

	internal static unsafe std.yr* KeepYr(std.yr* _Val)
	{
		return _Val;
	}

	/// <summary>
	/// Ignores the allocator argument and forwards to the single-argument DestroyYr overload.
	/// </summary>
	internal static unsafe void DestroyYr(std.za* _Pad, std.yr* _Ptr)
	{
		DestroyYr(_Ptr);
	}

	/// <summary>
	/// The size passed is 72 bytes, one element as sized by AllocateYxBlock, which corresponds to a
	/// block obtained with a count of 1.
	/// </summary>
	internal static unsafe void DeallocateYxBlock(std.za* _Al, std.yx* _Ptr)
	{
		delete(_Ptr, 72uL);
	}

	internal static unsafe Json.Value.CZString* CastToCZString(std.yr* _Val)
	{
		return (Json.Value.CZString*)_Val;
	}

	internal static unsafe void NoOpRangeCleanup(Json.PathArgument** _First, Json.PathArgument** _Last, std.zj* _Al)
	{
	}

	internal static unsafe std.yx** KeepYxPtr(std.yx** _Val)
	{
		return _Val;
	}

	internal static unsafe void CopyYxPtr(std.za* _Pad, std.yx** _Ptr, std.yx** _Other)
	{
		*(long*)_Ptr = *(long*)_Other;
	}

	/// <summary>
	/// Computes the byte size AllocateYxBlock would request, without allocating. The result is
	/// count times 72, or ulong.MaxValue when the count exceeds 256204778801521550. The product is
	/// always computed, but the conditional discards it whenever it would have wrapped.
	/// </summary>
	internal static ulong ClampYxAllocSize(ulong _Count)
	{
		ulong size = _Count * 72;
		size = ((_Count > 256204778801521550uL) ? ulong.MaxValue : size);
		return size;
	}

	/// <summary>
	/// Runs DestroyYr on the object, then releases its 40-byte storage only when bit 0 of flags is
	/// set. With flags 0 the object is torn down in place and its memory stays with the caller. The
	/// same pointer is returned in both cases, even after it has been freed.
	/// </summary>
	internal static unsafe void* ReleaseYrBlock(std.yr* self, uint flags)
	{
		DestroyYr(self);
		if ((flags & 1u) != 0)
		{
			delete(self, 40uL);
		}
		return self;
	}

	/// <summary>
	/// Forwards the key comparison to ivk; self is not consulted, so the result depends only on the
	/// two CZString keys.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool CompareCZStrings(std.yl* self, Json.Value.CZString* _Left, Json.Value.CZString* _Right)
	{
		return ivk(_Left, _Right);
	}

	internal static unsafe std.zc* KeepZc(std.yl* self, std.zc* result)
	{
		return result;
	}

	/// <summary>
	/// Copies the first eight bytes of self, the stored position pointer, into result and returns
	/// result.
	/// </summary>
	internal static unsafe std.yj* CopyYjFromYl(std.yl* self, std.yj* result)
	{
		*(long*)result = *(long*)self;
		return result;
	}

	/// <summary>
	/// Hands the range and destination to jfq with self reinterpreted as a zg allocator. This
	/// variant discards jfq's return value, while MoveRangeToDest returns it.
	/// </summary>
	internal static unsafe void CopyRangeToDest(std.yv* self, Json.PathArgument* _First, Json.PathArgument* _Last, Json.PathArgument* _Dest)
	{
		jfq(_First, _Last, _Dest, (std.zg*)self);
	}

	internal static unsafe Json.PathArgument* MoveRangeToDest(std.yv* self, Json.PathArgument* _First, Json.PathArgument* _Last, Json.PathArgument* _Dest)
	{
		return jfq(_First, _Last, _Dest, (std.zg*)self);
	}

	/// <summary>
	/// Fixed upper bound on the element count: ulong.MaxValue divided by the 40-byte element size,
	/// rounded down. It matches the overflow limit in AllocatePathArguments.
	/// </summary>
	internal static unsafe ulong GetMaxRangeCount(std.yv* self)
	{
		return 461168601842738790uL;
	}

	internal static unsafe Json.PathArgument* AllocatePathArguments(std.zg* self, ulong _Count)
	{
		ulong size = _Count * 40;
		void* block;
		if (461168601842738790uL < _Count)
		{
			size = ulong.MaxValue;
			block = AllocateAligned(size);
		}
		else if (size >= 4096)
		{
			block = AllocateAligned(size);
		}
		else if (size != 0)
		{
			block = @new(size);
		}
		else
		{
			block = null;
		}
		return (Json.PathArgument*)block;
	}

	internal static unsafe std.zg* KeepZg(std.zg* self)
	{
		return self;
	}

	/// <summary>
	/// Pointer-range counterpart of CopyRangeToDest, forwarding to jft with self viewed as a zj
	/// allocator.
	/// </summary>
	internal static unsafe void CopyPathArgumentPtrRange(std.ys* self, Json.PathArgument** _First, Json.PathArgument** _Last, Json.PathArgument** _Dest)
	{
		jft(_First, _Last, _Dest, (std.zj*)self);
	}

	internal static unsafe Json.PathArgument** MovePathArgumentPtrRange(std.ys* self, Json.PathArgument** _First, Json.PathArgument** _Last, Json.PathArgument** _Dest)
	{
		return jft(_First, _Last, _Dest, (std.zj*)self);
	}

	/// <summary>
	/// The limit is ulong.MaxValue divided by 8, the byte size of one pointer, so count times 8
	/// cannot overflow.
	/// </summary>
	internal static unsafe ulong GetMaxPathArgumentPtrCount(std.ys* self)
	{
		return 2305843009213693951uL;
	}

	/// <summary>
	/// Allocates storage for _Count eight-byte pointers, using the same clamp and routing as the
	/// other allocators. 512 pointers make exactly 4096 bytes, the smallest count that goes through
	/// AllocateAligned.
	/// </summary>
	internal static unsafe Json.PathArgument** AllocatePathArgumentPtrs(std.zj* self, ulong _Count)
	{
		ulong size = _Count * 8;
		void* block;
		if (2305843009213693951uL < _Count)
		{
			size = ulong.MaxValue;
			block = AllocateAligned(size);
		}
		else if (size >= 4096)
		{
			block = AllocateAligned(size);
		}
		else if (size != 0)
		{
			block = @new(size);
		}
		else
		{
			block = null;
		}
		return (Json.PathArgument**)block;
	}

	internal static unsafe std.zj* KeepZj(std.zj* self)
	{
		return self;
	}

	internal static unsafe std.zc* CastToZc(std.zb* self)
	{
		return (std.zc*)self;
	}

	internal static unsafe ulong GetMaxPathArgumentCount(std.zg* allocator)
	{
		return 461168601842738790uL;
	}

	internal static unsafe std.zg* CastToZg(std.ze* self)
	{
		return (std.zg*)self;
	}

	internal static unsafe ulong GetMaxPathArgumentPtrSize(std.zj* allocator)
	{
		return 2305843009213693951uL;
	}

	internal static unsafe std.zj* CastToZj(std.zh* self)
	{
		return (std.zj*)self;
	}

	/// <summary>
	/// The tag argument only selects this overload; the copy itself is the same jfq call as in
	/// CopyRangeToDest.
	/// </summary>
	internal static unsafe void CopyRangeToDestTagged(std.yv* self, Json.PathArgument* _First, Json.PathArgument* _Last, Json.PathArgument* _Dest, TagArg _Ok)
	{
		jfq(_First, _Last, _Dest, (std.zg*)self);
	}

	internal static unsafe void CopyPtrRangeTagged(std.ys* self, Json.PathArgument** _First, Json.PathArgument** _Last, Json.PathArgument** _Dest, TagArg _Ok)
	{
		jft(_First, _Last, _Dest, (std.zj*)self);
	}

	internal static unsafe std.zc* CastZkToZc(std.zk* self)
	{
		return (std.zc*)self;
	}

	internal static unsafe std.zg* CastZmToZg(std.zm* self)
	{
		return (std.zg*)self;
	}

	internal static unsafe std.zj* CastZnToZj(std.zn* self)
	{
		return (std.zj*)self;
	}

	internal static unsafe int* KeepInt(int* _Arg)
	{
		return _Arg;
	}

	internal static unsafe sbyte** KeepCharPtr(sbyte** _Arg)
	{
		return _Arg;
	}

	internal static unsafe Json.Value.ValueHolder* KeepValueHolder(Json.Value.ValueHolder* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Builds a default ym predicate and lets jfy compare the two ranges, each given by a begin and
	/// an end position.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool EqualRanges(std.yj _First1, std.yj _Last1, std.yj _First2, std.yj _Last2)
	{
		std.ym predicate = default(std.ym);
		return jfy(_First1, _Last1, _First2, _Last2, predicate);
	}

	/// <summary>
	/// Builds a default yn predicate for jga, which receives only a start for the second range; how
	/// far that range runs is left to jga.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool EqualRangeToFirst(std.yj _First1, std.yj _Last1, std.yj _First2)
	{
		std.yn predicate = default(std.yn);
		return jga(_First1, _Last1, _First2, predicate);
	}

	internal static unsafe Json.Value.CZString* KeepCZString(Json.Value.CZString* _Arg)
	{
		return _Arg;
	}

	internal static unsafe Json.Value* KeepValue(Json.Value* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.yr* KeepYrPtr(std.yr* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.za* KeepZa(std.za* _Arg)
	{
		return _Arg;
	}

	internal static unsafe void NoOpReleaseYxPtr(std.za* _Pad, std.yx** _Ptr)
	{
	}

	internal static unsafe std.zc* KeepZcPtr(std.zc* _Arg)
	{
		return _Arg;
	}

	internal static unsafe void NoOpDestroyRange(Json.PathArgument** first, Json.PathArgument** last, std.zj* allocator, TagArg tag)
	{
	}

	internal static unsafe std.yx** KeepYxPtrArg(std.yx** _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.yy* KeepYyPtr(std.yy* _Val)
	{
		return _Val;
	}

	/// <summary>
	/// Reads the pointer values stored at _First and _Last, subtracts them and divides the byte
	/// distance by 40. For example, values 400 bytes apart yield 10. The arguments are addresses of
	/// positions, not the positions themselves.
	/// </summary>
	internal static unsafe long CountPathArgumentPtrs(Json.PathArgument** _First, Json.PathArgument** _Last)
	{
		return (*(long*)_Last - *(long*)_First) / 40;
	}

	/// <summary>
	/// Byte-size counterpart of ClampYxAllocSize for 40-byte elements. Counts above
	/// 461168601842738790 give ulong.MaxValue instead of a wrapped product.
	/// </summary>
	internal static ulong ClampPathArgumentAllocSize(ulong _Count)
	{
		ulong size = _Count * 40;
		size = ((_Count > 461168601842738790uL) ? ulong.MaxValue : size);
		return size;
	}

	/// <summary>
	/// The byte distance between the stored values is shifted right by 3, which divides by 8, so
	/// positions 64 bytes apart count as 8.
	/// </summary>
	internal static unsafe long CountPathArgumentPtrPtrs(Json.PathArgument*** _First, Json.PathArgument*** _Last)
	{
		return (*(long*)_Last - *(long*)_First) >> 3;
	}

	internal static unsafe std.za* KeepZaAlloc(std.za* _Pad)
	{
		return _Pad;
	}

	internal static unsafe std.yp* AssignYpFromYj(std.yp* _Pad, std.yj* _It)
	{
		*(long*)_Pad = *(long*)_It;
		return _Pad;
	}

	/// <summary>
	/// The distance tag is ignored; only the eight-byte position is copied into _Pad.
	/// </summary>
	internal static unsafe std.yp* AssignYpFromYjTagged(std.yp* _Pad, std.yj* _It, std._Distance_unknown tag)
	{
		*(long*)_Pad = *(long*)_It;
		return _Pad;
	}

	internal static unsafe std.yk* KeepYk(std.yk* _Arg)
	{
		return _Arg;
	}

	internal static unsafe Json.PathArgument* KeepPathArgumentNode(Json.PathArgument* _Ptr)
	{
		return _Ptr;
	}

	/// <summary>
	/// Random-access variant of CountPathArgumentPtrs with the same 40-byte divisor; the tag is
	/// unused.
	/// </summary>
	internal static unsafe long CountPathArgumentRandomAccess(Json.PathArgument** _First, Json.PathArgument** _Last, std.random_access_iterator_tag tag)
	{
		return (*(long*)_Last - *(long*)_First) / 40;
	}

	internal static unsafe Json.PathArgument* OffsetPathArgument(Json.PathArgument* _First, long offset)
	{
		return _First;
	}

	internal static unsafe void AssignPathArgumentIterator(Json.PathArgument** _It, Json.PathArgument* _UIt)
	{
		*_It = _UIt;
	}

	internal static unsafe Json.PathArgument** KeepPathArgumentIterator(Json.PathArgument** _Ptr)
	{
		return _Ptr;
	}

	internal static unsafe long CountPathArgumentPtrRandomAccess(Json.PathArgument*** _First, Json.PathArgument*** _Last, std.random_access_iterator_tag tag)
	{
		return (*(long*)_Last - *(long*)_First) >> 3;
	}

	internal static unsafe Json.PathArgument** OffsetPathArgumentIterator(Json.PathArgument** _First, long offset)
	{
		return _First;
	}

	internal static unsafe std._Really_trivial_ptr_iterator_tag* SelectIteratorTag(std._Really_trivial_ptr_iterator_tag* self, Json.PathArgument*** first, Json.PathArgument*** last)
	{
		return self;
	}

	internal static unsafe void AssignPathArgumentPtrIterator(Json.PathArgument*** _It, Json.PathArgument** _UIt)
	{
		*_It = _UIt;
	}

	internal static unsafe std.yp* CopyYjToYp(std.yj* self, std.yp* _Pad)
	{
		*(long*)_Pad = *(long*)self;
		return _Pad;
	}

	/// <summary>
	/// Views self as the za allocator and releases one 72-byte node through DeallocateYxBlock.
	/// </summary>
	internal static unsafe void DeallocateYxNode(std.zb* self, std.yx* _Pnode)
	{
		DeallocateYxBlock((std.za*)self, _Pnode);
	}

	internal static unsafe std.yj* KeepYj(std.yj* _Arg)
	{
		return _Arg;
	}

	internal static unsafe void NoOpRangeEnd(std.yj* _First, std.yj* _Last)
	{
	}

	internal static std.ym KeepYm(std.ym _Val)
	{
		return _Val;
	}

	internal static std.yn KeepYn(std.yn _Val)
	{
		return _Val;
	}

	/// <summary>
	/// The copy tag and the cn tag only choose this overload; jgd builds the node from _Val, with
	/// self viewed as zb.
	/// </summary>
	internal static unsafe std.yx* CopyNodeFromValue(std.yl* self, std.yr* _Val, std.yl._Copy_tag copyTag, std.cn tag)
	{
		return jgd((std.zb*)self, _Val);
	}

	/// <summary>
	/// Two yp positions differ exactly when their stored node pointers differ; node contents are
	/// not compared.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool NotEqualYp(std.yp* self, std.yp* _Right)
	{
		return *(long*)self != *(long*)_Right;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool EqualYp(std.yp* self, std.yp* _Right)
	{
		return *(long*)self == *(long*)_Right;
	}

	/// <summary>
	/// Reads the node pointer held by this position and adds 32 bytes, the offset at which the
	/// node's yr value begins.
	/// </summary>
	internal static unsafe std.yr* GetYpNodeAddress(std.yp* self)
	{
		return (std.yr*)(*(long*)self + 32);
	}

	/// <summary>
	/// Returns the same 72-byte overflow limit that AllocateYxBlock checks.
	/// </summary>
	internal static unsafe ulong GetMaxYxCount(std.yl* self)
	{
		return 256204778801521550uL;
	}

	internal static unsafe ulong GetMaxYxCountAlt(std.za* allocator)
	{
		return 256204778801521550uL;
	}

	internal static unsafe void NoOpRangeCopy(std.yj* first, std.yj* last, std.cn tag)
	{
	}

	/// <summary>
	/// Ordering test delegated to jif; nothing in the ym instance is read.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool LessYr(std.ym* self, std.yr* _Left, std.yr* _Right)
	{
		return jif(_Left, _Right);
	}

	internal static unsafe std.yx* KeepYxNode(std.yl* self, std.yx* _Node, std.yr* value)
	{
		return _Node;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool LessYrSecond(std.yn* self, std.yr* _Left, std.yr* _Right)
	{
		return jii(_Left, _Right);
	}

	internal static unsafe std.yk* KeepYkPtr(std.yk* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Passes 2048 with the mask 3584 to SetStreamFlagsMasked and returns the same stream so it can
	/// be used inline.
	/// </summary>
	internal static unsafe std.ios_base* SetStreamFlagsBoth(std.ios_base* _Iosbase)
	{
		SetStreamFlagsMasked(_Iosbase, 2048, 3584);
		return _Iosbase;
	}

	internal static unsafe std.ios_base* SetStreamFlagsFour(std.ios_base* _Iosbase)
	{
		SetStreamFlags(_Iosbase, 4);
		return _Iosbase;
	}

	/// <summary>
	/// Subtracting 1 and casting to byte maps 0 to 255, so only values 1 through 31 give true. The
	/// value 0, values of 32 and above, and every negative value give false. For example, ch 9
	/// becomes 8 and passes, while ch 32 becomes 31 and fails.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsSpaceChar(sbyte ch)
	{
		return (byte)(ch - 1) <= 30;
	}

	/// <summary>
	/// True when the value carries a comment in any of three placements. The checks run in the
	/// order before, after on the same line, then after, and stop at the first hit; self is not
	/// read.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool HasComments(Json.StyledWriter* self, Json.Value* value)
	{
		return HasComment(value, Json.CommentPlacement.commentBefore) || HasComment(value, Json.CommentPlacement.commentAfterOnSameLine) || HasComment(value, Json.CommentPlacement.commentAfter);
	}

	/// <summary>
	/// Same three-placement test as HasComments, for the stream writer.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool HasStreamComments(Json.StyledStreamWriter* self, Json.Value* value)
	{
		return HasComment(value, Json.CommentPlacement.commentBefore) || HasComment(value, Json.CommentPlacement.commentAfterOnSameLine) || HasComment(value, Json.CommentPlacement.commentAfter);
	}

	/// <summary>
	/// Moves the stored element pointer forward by 32 bytes, one Element, and returns self so the
	/// step can be chained.
	/// </summary>
	internal static unsafe std.ph* AdvancePh(std.ph* self)
	{
		*(long*)self += 32;
		return self;
	}

	internal static unsafe Element* GetElementFromPh(std.ph* self)
	{
		return (Element*)(*(long*)self);
	}

	/// <summary>
	/// The element address is the base pointer stored at the start of self plus 32 bytes per index;
	/// index 3 lands 96 bytes past the base.
	/// </summary>
	internal static unsafe Element* GetElementAtIndex(VectorBase* self, ulong _Pos)
	{
		return (Element*)((long)(_Pos * 32) + *(long*)self);
	}

	internal static unsafe void InsertElement(VectorBase* self, Element* _Val)
	{
		jkj(self, _Val);
	}

	internal static unsafe sbyte* KeepCharPtrValue(sbyte* _Val)
	{
		return _Val;
	}

	/// <summary>
	/// Builds a new bit set from _Mode one bit at a time. It starts at 0 if bit 1 is set and at 4
	/// otherwise, then adds 2 when bit 2 is clear, 8 when bit 8 is set, and 0x10 when bit 4 is set.
	/// For example, _Mode 1 gives 2, _Mode 3 gives 0, and _Mode 10 gives 4 plus 8, which is 12.
	/// </summary>
	internal static int ConvertOpenMode(int _Mode)
	{
		int mode = ((_Mode & 1) != 0) ? 0 : 4;
		if ((_Mode & 2) == 0)
		{
			mode |= 2;
		}
		if ((_Mode & 8) != 0)
		{
			mode |= 8;
		}
		if ((_Mode & 4) != 0)
		{
			mode |= 0x10;
		}
		return mode;
	}

	internal static unsafe std.zx* StoreCharZx(std.zx* self, sbyte _Ch)
	{
		*(sbyte*)self = _Ch;
		return self;
	}

	/// <summary>
	/// Compares the two pointed-to pointers and returns the address of the larger one; on a tie
	/// _Left is returned.
	/// </summary>
	internal static unsafe sbyte** MaxCharPointer(sbyte** _Left, sbyte** _Right)
	{
		return (*_Left >= *_Right) ? _Left : _Right;
	}

	internal static unsafe sbyte* KeepCharPtrArg(sbyte* _Val)
	{
		return _Val;
	}

	internal static unsafe std.zx* StoreCharZxAlt(std.zx* self, sbyte _Ch)
	{
		*(sbyte*)self = _Ch;
		return self;
	}

	/// <summary>
	/// Positions compare by their stored node pointer only.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool NotEqualAab(std.aab* self, std.aab* _Right)
	{
		return *(long*)self != *(long*)_Right;
	}

	/// <summary>
	/// The node pointer plus 16 bytes addresses the _iobuf pointer held in the last eight bytes of
	/// the 24-byte node.
	/// </summary>
	internal static unsafe _iobuf** GetIobufAtAac(std.aac* self)
	{
		return (_iobuf**)(*(long*)self + 16);
	}

	internal static unsafe std.aac* CopyAacFromAad(std.aad* self, std.aac* _Pad)
	{
		*(long*)_Pad = *(long*)self;
		return _Pad;
	}

	/// <summary>
	/// Destruction releases only the block reached through FreeAahBlock, with self viewed as aah.
	/// </summary>
	internal static unsafe void DestroyAae(std.aae* self)
	{
		FreeAahBlock((std.aah*)self);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool EqualAab(std.aab* self, std.aab* _Right)
	{
		return *(long*)self == *(long*)_Right;
	}

	internal static unsafe _iobuf** GetIobufAtAab(std.aab* self)
	{
		return (_iobuf**)(*(long*)self + 16);
	}

	/// <summary>
	/// Stores the node pointer as the position; _Plist is accepted but not recorded.
	/// </summary>
	internal static unsafe std.aac* InitAacNode(std.aac* self, std.aaf* _Pnode, std.aag* _Plist)
	{
		*(std.aaf**)self = _Pnode;
		return self;
	}

	internal static unsafe std.aaf** CastToAafPtr(std.aah* self)
	{
		return (std.aaf**)self;
	}

	internal static unsafe std.aag* CastToAag(std.aah* self)
	{
		return (std.aag*)self;
	}

	/// <summary>
	/// Frees the 24-byte node whose address is stored in the first eight bytes of self; self's own
	/// storage and that pointer field are left unchanged.
	/// </summary>
	internal static unsafe void FreeAahBlock(std.aah* self)
	{
		delete((void*)(*(long*)self), 24uL);
	}

	internal static unsafe void ClearAad(std.aad* self)
	{
		jms(self);
	}

	internal static unsafe std.aai* CopyAaiFromAad(std.aad* self, std.aai* _Pad)
	{
		*(long*)_Pad = *(long*)self;
		return _Pad;
	}

	internal static unsafe std.aag* CastAajToAag(std.aaj* self)
	{
		return (std.aag*)self;
	}

	internal static unsafe std.aai* InitAaiNode(std.aai* self, std.aaf* _Pnode, std.aag* _Plist)
	{
		*(std.aaf**)self = _Pnode;
		return self;
	}

	internal static unsafe std.aab* InitAabNode(std.aab* self, std.aaf* _Pnode, std.aag* _Plist)
	{
		*(std.aaf**)self = _Pnode;
		return self;
	}

	internal static unsafe void FreeAafNode(std.aah* self, std.aaf* _Pnode)
	{
		delete(_Pnode, 24uL);
	}

	internal static unsafe std.aaa* InitAaaNode(std.aaa* self, std.aaf* _Pnode, std.aag* _Plist)
	{
		*(std.aaf**)self = _Pnode;
		return self;
	}

	internal static unsafe std.aak* CastAahToAak(std.aah* self)
	{
		return (std.aak*)self;
	}

	internal static unsafe std.aaf* GetHeadNode(std.aah* self)
	{
		return jmz(self, 0L, 0L);
	}

	internal static unsafe void FreeAafNodeAae(std.aae* self, std.aaf* _Pnode)
	{
		delete(_Pnode, 24uL);
	}

	internal static unsafe std.aak* CastAajToAak(std.aaj* self)
	{
		return (std.aak*)self;
	}

	internal static unsafe std.aaf* AllocateAafNodes(std.aak* self, ulong _Count)
	{
		ulong size = _Count * 24;
		void* block;
		if (768614336404564650uL < _Count)
		{
			size = ulong.MaxValue;
			block = AllocateAligned(size);
		}
		else if (size >= 4096)
		{
			block = AllocateAligned(size);
		}
		else if (size != 0)
		{
			block = @new(size);
		}
		else
		{
			block = null;
		}
		return (std.aaf*)block;
	}

	internal static unsafe std.aag* KeepAag(std.aag* _Val)
	{
		return _Val;
	}

	internal static unsafe void DeallocateAafNode(std.aak* _Al, std.aaf* _Ptr)
	{
		delete(_Ptr, 24uL);
	}

	internal static unsafe _iobuf** KeepIobufPtr(_iobuf** _Val)
	{
		return _Val;
	}

	internal static unsafe void NoOpDestroyIobuf(std.aak* _Pad, _iobuf** _Ptr)
	{
	}

	internal static unsafe std.aaf** KeepAafPtr(std.aaf** _Val)
	{
		return _Val;
	}

	internal static unsafe void CopyAafPtr(std.aak* _Pad, std.aaf** _Ptr, std.aaf** _Other)
	{
		*(long*)_Ptr = *(long*)_Other;
	}

	internal static unsafe std.aak* KeepAak(std.aak* self)
	{
		return self;
	}

	/// <summary>
	/// Returns ulong.MaxValue divided by 24, matching the clamp in AllocateAafNodes.
	/// </summary>
	internal static unsafe ulong GetMaxAafCount(std.aad* self)
	{
		return 768614336404564650uL;
	}

	internal static unsafe ulong GetMaxAafCountAlt(std.aak* allocator)
	{
		return 768614336404564650uL;
	}

	internal static unsafe std.aak* CastAahToAakView(std.aah* self)
	{
		return (std.aak*)self;
	}

	internal static unsafe std.aak* CastAajToAakView(std.aaj* self)
	{
		return (std.aak*)self;
	}

	internal static unsafe _iobuf** KeepIobufArg(_iobuf** _Arg)
	{
		return _Arg;
	}

	internal static unsafe void NoOpDestroyAafPtr(std.aak* _Pad, std.aaf** _Ptr)
	{
	}

	internal static unsafe std.aaf** KeepAafPtrArg(std.aaf** _Arg)
	{
		return _Arg;
	}

	internal static unsafe void CopyIobufPtr(std.aak* _Pad, _iobuf** _Ptr, _iobuf** _Other)
	{
		*(long*)_Ptr = *(long*)_Other;
	}

	/// <summary>
	/// Runs DestroyNativeMediaReceiver, then frees the 56-byte object only when bit 0 of flags is
	/// set; self is returned either way.
	/// </summary>
	internal static unsafe void* ReleaseNativeMediaReceiver(CytaVik.NativeMediaReciever* self, uint flags)
	{
		DestroyNativeMediaReceiver(self);
		if ((flags & 1u) != 0)
		{
			delete(self, 56uL);
		}
		return self;
	}

	/// <summary>
	/// True only for FEEDING, RESYNCING and STALLED; any other state value maps to false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsStreamStateActive(VN_PLAYER_STREAM_STATE state)
	{
		return state switch
		{
			VN_PLAYER_STREAM_STATE.VN_PLAYER_STREAM_STATE_FEEDING => true, 
			VN_PLAYER_STREAM_STATE.VN_PLAYER_STREAM_STATE_RESYNCING => true, 
			VN_PLAYER_STREAM_STATE.VN_PLAYER_STREAM_STATE_STALLED => true, 
			_ => false, 
		};
	}

	/// <summary>
	/// client_data is read as a LongBlock8C whose first eight bytes hold a GCHandle value. The
	/// frame is forwarded only when that handle's target is non-null, and the handle is resolved a
	/// second time for the call itself. A stored value of zero makes the resolution throw.
	/// </summary>
	internal static unsafe void ForwardNewFrame(vn_player_frame_t* frame, vn_player_cache_boundaries_t* cache_boundaries, void* client_data)
	{
		if (GetSinkFromHandle((LongBlock8C*)client_data) != null)
		{
			GetSinkFromHandle((LongBlock8C*)client_data).OnNewFrame(frame, cache_boundaries);
		}
	}

	/// <summary>
	/// Same guard-and-forward pattern as ForwardNewFrame, carrying only the cache boundaries.
	/// </summary>
	internal static unsafe void ForwardBufferChanged(vn_player_cache_boundaries_t* cache_boundaries, void* client_data)
	{
		if (GetSinkFromHandle((LongBlock8C*)client_data) != null)
		{
			GetSinkFromHandle((LongBlock8C*)client_data).OnBufferChanged(cache_boundaries);
		}
	}

	/// <summary>
	/// Same guard-and-forward pattern, announcing a stream to the attached sink.
	/// </summary>
	internal static unsafe void ForwardNewStream(vn_player_stream_info_t* stream_info, void* client_data)
	{
		if (GetSinkFromHandle((LongBlock8C*)client_data) != null)
		{
			GetSinkFromHandle((LongBlock8C*)client_data).OnNewStream(stream_info);
		}
	}

	/// <summary>
	/// Same guard-and-forward pattern, for a stream that has gone away.
	/// </summary>
	internal static unsafe void ForwardStreamRemoved(vn_player_stream_info_t* stream_info, void* client_data)
	{
		if (GetSinkFromHandle((LongBlock8C*)client_data) != null)
		{
			GetSinkFromHandle((LongBlock8C*)client_data).OnStreamRemoved(stream_info);
		}
	}

	/// <summary>
	/// Same guard-and-forward pattern, for recording status updates.
	/// </summary>
	internal static unsafe void ForwardRecordingStatus(vn_player_recording_status_t* status, void* client_data)
	{
		if (GetSinkFromHandle((LongBlock8C*)client_data) != null)
		{
			GetSinkFromHandle((LongBlock8C*)client_data).OnRecordingStatusChanged(status);
		}
	}

	/// <summary>
	/// Same guard-and-forward pattern; the native message pointer is passed through unchanged.
	/// </summary>
	internal static unsafe void ForwardMsgLog(sbyte* message, void* client_data)
	{
		if (GetSinkFromHandle((LongBlock8C*)client_data) != null)
		{
			GetSinkFromHandle((LongBlock8C*)client_data).OnMsgLog(message);
		}
	}

	/// <summary>
	/// Returns the current sink and sets the handle's target to null without disposing it. The
	/// caller takes over the sink, while the handle itself stays allocated.
	/// </summary>
	internal static unsafe CytaVik.INativeMediaRecieverSink TakeSinkAndClear(SinkHolder* self)
	{
		CytaVik.INativeMediaRecieverSink result = GetSinkFromHandle((LongBlock8C*)self);
		SetSinkOnHandle((LongBlock8C*)self, null);
		return result;
	}

	/// <summary>
	/// Empty means the handle's target is null; the handle itself may still be allocated.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsSinkEmpty(SinkHolder* self)
	{
		return GetSinkFromHandle((LongBlock8C*)self) == null;
	}

	internal static unsafe CytaVik.INativeMediaRecieverSink GetSink(SinkHolder* self)
	{
		return GetSinkFromHandle((LongBlock8C*)self);
	}

	/// <summary>
	/// Delegates to ReplaceSinkDisposing, so assigning a different sink disposes the previous one.
	/// </summary>
	internal static unsafe SinkHolder* AssignSink(SinkHolder* self, CytaVik.INativeMediaRecieverSink _right)
	{
		ReplaceSinkDisposing(self, _right);
		return self;
	}

	/// <summary>
	/// Allocates a normal GCHandle for the sink and writes its integer value into the holder's
	/// first eight bytes, where it stays until FreeSinkHandle releases it. Every other sink
	/// accessor reads that value, so this must run before them.
	/// </summary>
	internal static unsafe SinkHolder* AllocateSinkHandle(SinkHolder* self, CytaVik.INativeMediaRecieverSink _ptr)
	{
		IntPtr handle = (IntPtr)GCHandle.Alloc(_ptr);
		*(long*)self = (long)handle;
		return self;
	}

	/// <summary>
	/// Turns the stored integer back into a GCHandle and casts its target. A null target yields
	/// null, and a stored value of zero makes the conversion throw InvalidOperationException.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe CytaVik.INativeMediaRecieverSink GetSinkFromHandle(LongBlock8C* self)
	{
		nint handle = new IntPtr(*(long*)self);
		return (CytaVik.INativeMediaRecieverSink)((GCHandle)handle).Target;
	}

	/// <summary>
	/// Retargets the existing handle in place; the stored integer does not change and no new handle
	/// is allocated.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe LongBlock8C* SetSinkOnHandle(LongBlock8C* self, CytaVik.INativeMediaRecieverSink t)
	{
		nint handle = new IntPtr(*(long*)self);
		GCHandle gcHandle = (GCHandle)handle;
		gcHandle.Target = t;
		return self;
	}

	/// <summary>
	/// Frees the handle and zeroes the stored value, so a later GetSinkFromHandle on this holder
	/// throws rather than reaching a freed handle.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeSinkHandle(LongBlock8C* self)
	{
		nint handle = new IntPtr(*(long*)self);
		((GCHandle)handle).Free();
		*(long*)self = 0L;
	}

	/// <summary>
	/// Same as AllocateSinkHandle, but takes the raw LongBlock8C instead of a SinkHolder.
	/// </summary>
	internal static unsafe LongBlock8C* AllocateSinkHandleRef(LongBlock8C* self, CytaVik.INativeMediaRecieverSink t)
	{
		IntPtr handle = (IntPtr)GCHandle.Alloc(t);
		*(long*)self = (long)handle;
		return self;
	}

	/// <summary>
	/// True when a sink is attached, the inverse of IsSinkEmpty.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool HasSinkHandle(SinkHolder* self)
	{
		return GetSinkFromHandle((LongBlock8C*)self) != null;
	}

	internal static unsafe SinkHolder* ReplaceSink(SinkHolder* self, CytaVik.INativeMediaRecieverSink _right)
	{
		ReplaceSinkDisposing(self, _right);
		return self;
	}

	/// <summary>
	/// Nothing happens when the new sink is the same reference already held, so a sink is not
	/// disposed while being reassigned to itself. Otherwise a previous non-null sink is disposed if
	/// it implements IDisposable, and only then is the handle retargeted. Passing null therefore
	/// disposes and detaches the current sink.
	/// </summary>
	internal static unsafe void ReplaceSinkDisposing(SinkHolder* self, CytaVik.INativeMediaRecieverSink _new_ptr)
	{
		if (GetSinkFromHandle((LongBlock8C*)self) != _new_ptr)
		{
			if (GetSinkFromHandle((LongBlock8C*)self) != null)
			{
				(GetSinkFromHandle((LongBlock8C*)self) as IDisposable)?.Dispose();
			}
			SetSinkOnHandle((LongBlock8C*)self, _new_ptr);
		}
	}

	/// <summary>
	/// Widens the int count and calls the ulong overload, which does the destruction.
	/// </summary>
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	internal unsafe static void __ehvec_dtor(void* ptr, ulong size, int count, delegate*<void*, void> destructor)
	{
		__ehvec_dtor(ptr, size, (ulong)count, destructor);
	}

	/// <summary>
	/// Used when a second failure occurs while handling the one that stopped the module from
	/// loading. Both exceptions are passed to the new exception.
	/// </summary>
	internal static void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException)
	{
		throw new ModuleLoading.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
	}

	/// <summary>
	/// Throws with a message only; the variant below also attaches an inner exception.
	/// </summary>
	internal static void ThrowModuleLoadException(string errorMessage)
	{
		throw new ModuleLoading.ModuleLoadException(errorMessage);
	}

	internal static void ThrowModuleLoadExceptionWithInner(string errorMessage, Exception innerException)
	{
		throw new ModuleLoading.ModuleLoadException(errorMessage, innerException);
	}

	/// <summary>
	/// Adds the handler to ModuleUninitializer's handler set.
	/// </summary>
	internal static void RegisterUninitializer(EventHandler handler)
	{
		ModuleLoading.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
	}

	/// <summary>
	/// True only when the recorded native DLL entry reason is greater than 1.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool __scrt_is_safe_for_managed_code()
	{
		return __scrt_native_dllmain_reason > 1;
	}

	[SecuritySafeCritical]
	internal unsafe static int KeepAliveCookie(void* cookie)
	{
		GC.KeepAlive(int.MaxValue);
		return 0;
	}

	/// <summary>
	/// True in either of two cases: jpm succeeds while fmb is false, or jpn succeeds while fmh is
	/// false and native startup is still uninitialized. The second case is evaluated only when the
	/// first is false.
	/// </summary>
	[SecuritySafeCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsNativeStartupSafe()
	{
		return (jpm() && !fmb) || (jpn() && !fmh && __scrt_current_native_startup_state == __scrt_native_startup_state.uninitialized);
	}
}
