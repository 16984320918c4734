/*
 * Small pointer helpers for Module1's native-memory code. Many return an argument unchanged,
 * return it cast to another type or do nothing at all; the rest read or write the first 8 bytes of
 * a handle as a pointer, count elements between two stored pointers, compute saturating byte
 * counts, allocate or free blocks, write values to a stream, or forward to other Module1 routines.
 * The allocators share one rule: 4096 bytes or more go to AllocateAligned, a smaller nonzero size
 * to @new, and zero gives null. Stored pointers are read and written as long, so the code assumes
 * 8-byte pointers.
 */
using System;
using System.Runtime.InteropServices;
using std;

internal partial class Module1
{
	/// <summary>
	/// The ReinterpretAs helpers return the same address typed as another struct, with no check or
	/// conversion.
	/// </summary>
	internal unsafe static tc* ReinterpretAsTc(rz* self)
	{
		return (tc*)self;
	}

	internal unsafe static td* ReinterpretAsTd(sa* self)
	{
		return (td*)self;
	}

	internal unsafe static rj* ReinterpretAsRj(sp* self)
	{
		return (rj*)self;
	}

	/// <summary>
	/// The left slot's value is saved first, so neither pointer is lost; swapping a slot with
	/// itself leaves it unchanged.
	/// </summary>
	internal unsafe static void SwapRgPointers(rg** _Left, rg** _Right)
	{
		rg* left = *_Left;
		*(long*)_Left = *(long*)_Right;
		*(long*)_Right = (long)left;
	}

	/// <summary>
	/// Empty bodies like this one read none of their arguments and change nothing; each caller gets
	/// the same result with or without the call.
	/// </summary>
	internal unsafe static void NoOpNodeIteratorPair(NodeIterator* _Left, NodeIterator* _Right)
	{
	}

	internal unsafe static void SwapSjPointers(sj** _Left, sj** _Right)
	{
		sj* left = *_Left;
		*(long*)_Left = *(long*)_Right;
		*(long*)_Right = (long)left;
	}

	/// <summary>
	/// Writes _Ptr itself into self's first 8 bytes and returns self. AssignFacetBasePointer
	/// differs by copying the pointer stored at its argument.
	/// </summary>
	internal unsafe static hq* AssignFacetBaseHq(hq* self, _Facet_base* _Ptr)
	{
		*(long*)self = (long)_Ptr;
		return self;
	}

	/// <summary>
	/// The PassThroughAnyPointer helpers return result untouched; the second pointer is never read,
	/// and nothing is written to result.
	/// </summary>
	internal unsafe static boost.detail.sp_any_pointer* PassThroughAnyPointerNx(boost.detail.sp_any_pointer* result, boost.nx* pointer)
	{
		return result;
	}

	internal unsafe static boost.detail.sp_any_pointer* PassThroughAnyPointerMLine(boost.detail.sp_any_pointer* result, JsonObjectsTracker.MLine* pointer)
	{
		return result;
	}

	internal static void NoOpOne()
	{
	}

	internal unsafe static boost.detail.sp_any_pointer* PassThroughAnyPointerOb(boost.detail.sp_any_pointer* result, boost.ob* pointer)
	{
		return result;
	}

	internal unsafe static boost.detail.sp_any_pointer* PassThroughAnyPointerPolygon(boost.detail.sp_any_pointer* result, JsonObjectsTracker.Polygon* pointer)
	{
		return result;
	}

	internal unsafe static boost.ob* IdentityOb(boost.ob* _Arg)
	{
		return _Arg;
	}

	internal unsafe static boost.detail.sp_any_pointer* PassThroughAnyPointerOe(boost.detail.sp_any_pointer* result, boost.oe* pointer)
	{
		return result;
	}

	internal unsafe static boost.detail.sp_any_pointer* PassThroughAnyPointerMetadata(boost.detail.sp_any_pointer* result, JsonObjectsTracker.Metadata* pointer)
	{
		return result;
	}

	internal unsafe static boost.detail.sp_any_pointer* PassThroughAnyPointerOd(boost.detail.sp_any_pointer* result, boost.od* pointer)
	{
		return result;
	}

	internal unsafe static boost.detail.sp_any_pointer* PassThroughAnyPointerText(boost.detail.sp_any_pointer* result, JsonObjectsTracker.Text* pointer)
	{
		return result;
	}

	internal unsafe static boost.detail.sp_any_pointer* PassThroughAnyPointerOf(boost.detail.sp_any_pointer* result, boost.of* pointer)
	{
		return result;
	}

	internal unsafe static boost.detail.sp_any_pointer* PassThroughAnyPointerBBObject(boost.detail.sp_any_pointer* result, JsonObjectsTracker.BBObject* pointer)
	{
		return result;
	}

	/// <summary>
	/// Copies the 8-byte value at _It into self, target first. CopyOptionalLinkToRr takes the same
	/// two arguments in the opposite order.
	/// </summary>
	internal unsafe static rr* CopyOptionalLinkIteratorToRr(rr* self, OptionalLink* _It)
	{
		*(long*)self = *(long*)_It;
		return self;
	}

	internal static void NoOpTwo()
	{
	}

	internal unsafe static OptionalLink* IdentityOptionalLink(OptionalLink* _Arg)
	{
		return _Arg;
	}

	internal unsafe static MapFrame* IdentityMapFrame(MapFrame* _Arg)
	{
		return _Arg;
	}

	internal unsafe static SwapHandle* IdentitySwapHandle(SwapHandle* _Arg)
	{
		return _Arg;
	}

	internal unsafe static boost.OptionalDetailLink* IdentityOptionalDetailLink(boost.OptionalDetailLink* _Arg)
	{
		return _Arg;
	}

	internal unsafe static rj* IdentityRj(rj* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Returns the tag it was given; the range pointers are not read.
	/// </summary>
	internal unsafe static _Trivially_copyable_ptr_iterator_tag* ReturnTriviallyCopyableTag(_Trivially_copyable_ptr_iterator_tag* tag, Point2** first, Point2** last)
	{
		return tag;
	}

	internal unsafe static sh* IdentitySh(sh* _Val)
	{
		return _Val;
	}

	internal unsafe static si* IdentitySi(si* _Arg)
	{
		return _Arg;
	}

	internal unsafe static void NoOpRjRg(rj* allocator, rg** _Ptr)
	{
	}

	internal unsafe static void NoOpStRk(st* allocator, rk** _Ptr)
	{
	}

	internal unsafe static void NoOpSzRn(sz* allocator, rn** _Ptr)
	{
	}

	internal unsafe static ulong* IdentityULongPointer(ulong* _Arg)
	{
		return _Arg;
	}

	internal unsafe static JsonObjectsTracker.Text** IdentityTextPointer(JsonObjectsTracker.Text** _Arg)
	{
		return _Arg;
	}

	internal unsafe static JsonObjectsTracker.BBObject** IdentityBBObjectPointer(JsonObjectsTracker.BBObject** _Arg)
	{
		return _Arg;
	}

	internal unsafe static JsonObjectsTracker.RenderObject** IdentityRenderObjectPointer(JsonObjectsTracker.RenderObject** _Arg)
	{
		return _Arg;
	}

	internal unsafe static void NoOpByteBufferPair(ByteBuffer* _Left, ByteBuffer* _Right, TagArg tag)
	{
	}

	internal unsafe static gw* IdentityGw(gw* _Arg)
	{
		return _Arg;
	}

	internal unsafe static void NoOpTbQn(tb* allocator, qn** _Ptr)
	{
	}

	internal unsafe static void NoOpTcQr(tc* allocator, qr** _Ptr)
	{
	}

	internal unsafe static void NoOpTdQv(td* allocator, qv** _Ptr)
	{
	}

	internal unsafe static void NoOpSiSj(si* allocator, sj** _Ptr)
	{
	}

	internal unsafe static void NoOpIntPairSo(int* first, int* last, so* allocator, TagArg tag)
	{
	}

	internal unsafe static char** IdentityCharPointer(char** _Arg)
	{
		return _Arg;
	}

	internal unsafe static qn** IdentityQnPointer(qn** _Arg)
	{
		return _Arg;
	}

	internal unsafe static qr** IdentityQrPointer(qr** _Arg)
	{
		return _Arg;
	}

	internal unsafe static qv** IdentityQvPointer(qv** _Arg)
	{
		return _Arg;
	}

	internal unsafe static sj** IdentitySjPointer(sj** _Arg)
	{
		return _Arg;
	}

	internal unsafe static rg** IdentityRgPointer(rg** _Arg)
	{
		return _Arg;
	}

	internal unsafe static rk** IdentityRkPointer(rk** _Arg)
	{
		return _Arg;
	}

	internal unsafe static rn** IdentityRnPointer(rn** _Arg)
	{
		return _Arg;
	}

	internal unsafe static void NoOpUintPairTr(uint* first, uint* last, tr* allocator, TagArg tag)
	{
	}

	/// <summary>
	/// The allocator argument is ignored; the pointer and 0u go straight to hqz.
	/// </summary>
	internal unsafe static void ClearOptionalBaseCount(uz* allocator, OptionalBase* _Ptr)
	{
		hqz(_Ptr, 0u);
	}

	/// <summary>
	/// Frees 80 bytes, the same element size AllocateQzArray multiplies by; the allocator argument
	/// is not used.
	/// </summary>
	internal unsafe static void DeallocateQzNode(uz* _Al, qz* _Ptr)
	{
		delete(_Ptr, 80UL);
	}

	internal unsafe static void NoOpPoint2Range(Point2* _First, Point2* _Last, rs* _Al)
	{
	}

	/// <summary>
	/// Both tag locals carry no data and exist only to pick hvk's overload; the returned pointer is
	/// hvk's.
	/// </summary>
	internal unsafe static Point2* UninitializedCopyPoint2(Point2* _First, Point2* _Last, Point2* _Dest, rs* _Al)
	{
		_Unused_parameter unused;
		_General_ptr_iterator_tag tag;
		return hvk(_First, _Last, _Dest, _Al, tag, unused);
	}

	/// <summary>
	/// Divides the byte distance by 8 with a shift: stored pointers 0x1000 and 0x1018 are 24 bytes
	/// apart and give 3. The shift is arithmetic, so a last before first gives a negative count.
	/// </summary>
	internal unsafe static long CountPoint2Range(Point2** _First, Point2** _Last)
	{
		return *(long*)_Last - *(long*)_First >> 3;
	}

	/// <summary>
	/// Saturates instead of wrapping: 3 gives 24, and 2305843009213693951 × 8 =
	/// 18446744073709551608 still fits, but any larger count returns ulong.MaxValue so no wrapped
	/// small size reaches an allocator.
	/// </summary>
	internal static ulong ComputeBytesFor8ByteElements(ulong _Count)
	{
		ulong num = _Count * 8UL;
		ulong result;
		if (2305843009213693951UL >= _Count)
		{
			result = num;
		}
		else
		{
			result = ulong.MaxValue;
		}
		return result;
	}

	/// <summary>
	/// Same rule as the 8-byte version: 4611686018427387903 × 4 = 18446744073709551612 is the
	/// largest exact result, and anything above returns ulong.MaxValue.
	/// </summary>
	internal static ulong ComputeBytesFor4ByteElements(ulong _Count)
	{
		ulong num = _Count * 4UL;
		ulong result;
		if (4611686018427387903UL >= _Count)
		{
			result = num;
		}
		else
		{
			result = ulong.MaxValue;
		}
		return result;
	}

	/// <summary>
	/// The shift by 2 divides the byte distance by 4: 12 bytes apart gives 3.
	/// </summary>
	internal unsafe static long CountIntRange(int** _First, int** _Last)
	{
		return *(long*)_Last - *(long*)_First >> 2;
	}

	/// <summary>
	/// Reads the base pointer from self's first 8 bytes and adds _Pos × 144; index 2 is base + 288.
	/// _Pos is not checked against any size.
	/// </summary>
	internal unsafe static boost.io.detail.sc* ElementAtIndex144(OptionalFinal* self, ulong _Pos)
	{
		return (boost.io.detail.sc*)((long)(_Pos * 144UL) + *(long*)self);
	}

	internal unsafe static sd* IdentitySd(sd* self)
	{
		return self;
	}

	/// <summary>
	/// Runs hsr on self viewed as tp*, then returns self for chaining.
	/// </summary>
	internal unsafe static mj* FinishMj(mj* self)
	{
		hsr((tp*)self);
		return self;
	}

	internal unsafe static si* IdentitySiPointer(si* self)
	{
		return self;
	}

	internal unsafe static void NoOpOxTag(ox* allocator, _Not_a_node_tag tag)
	{
	}

	/// <summary>
	/// These comparisons test the stored 8-byte values, so two handles are equal when they hold the
	/// same address, whatever it points to. The result marshals as one byte.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsNotEqualMk(mk* self, mk* _Right)
	{
		return *(long*)self != *(long*)_Right;
	}

	/// <summary>
	/// Follows the pointer stored in self and returns the address 16 bytes past it: a stored 0x2000
	/// gives 0x2010. OffsetMkBy16 does the same for mk.
	/// </summary>
	internal unsafe static boost.OptionalDetailLink* OffsetRrBy16(rr* self)
	{
		return (boost.OptionalDetailLink*)(*(long*)self + 16L);
	}

	internal unsafe static rr* CopyOptionalLinkToRr(OptionalLink* source, rr* target)
	{
		*(long*)target = *(long*)source;
		return target;
	}

	internal unsafe static st* IdentitySt(st* self)
	{
		return self;
	}

	internal unsafe static sz* IdentitySz(sz* self)
	{
		return self;
	}

	internal unsafe static rs* IdentityRs(rs* self)
	{
		return self;
	}

	internal unsafe static tr* IdentityTr(tr* self)
	{
		return self;
	}

	/// <summary>
	/// Signed difference of the stored values; GetMsPointer reads the same slot as sbyte*, so this
	/// counts bytes: 0x3010 minus 0x3000 is 16.
	/// </summary>
	internal unsafe static long DifferenceMs(ms* self, ms* _Right)
	{
		return *(long*)self - *(long*)_Right;
	}

	/// <summary>
	/// This and MaxULongLimit both give 9223372036854775807; MaxULongLimit returns it as ulong,
	/// which is half of ulong.MaxValue rounded down, not ulong.MaxValue.
	/// </summary>
	internal static long MaxLongValue2()
	{
		return long.MaxValue;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsMkEqual(mk* self, mk* _Right)
	{
		return *(long*)self == *(long*)_Right;
	}

	internal unsafe static boost.OptionalDetailLink* OffsetMkBy16(mk* self)
	{
		return (boost.OptionalDetailLink*)(*(long*)self + 16L);
	}

	internal unsafe static ds* IdentityDs(ds* x)
	{
		return x;
	}

	/// <summary>
	/// Returns a pointer, not a value, and on a tie returns _Left: with 5 in both slots the caller
	/// gets _Left.
	/// </summary>
	internal unsafe static ulong* MaxULongPointer(ulong* _Left, ulong* _Right)
	{
		ulong* result;
		if (*_Left >= *_Right)
		{
			result = _Left;
		}
		else
		{
			result = _Right;
		}
		return result;
	}

	internal static void NoOpThree()
	{
	}

	internal unsafe static rg** IdentityRgHandle(rg** _Arg)
	{
		return _Arg;
	}

	internal unsafe static NodeIterator* IdentityNodeIterator(NodeIterator* _Arg)
	{
		return _Arg;
	}

	internal unsafe static sj** IdentitySjHandle(sj** _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same store as AssignFacetBaseHq: _Ptr goes into self's first 8 bytes.
	/// </summary>
	internal unsafe static hr* AssignFacetBaseHr(hr* self, _Facet_base* _Ptr)
	{
		*(long*)self = (long)_Ptr;
		return self;
	}

	internal unsafe static void NoOpNxMLine(boost.nx* ppx, JsonObjectsTracker.MLine* p)
	{
	}

	internal unsafe static void NoOpObPolygon(boost.ob* ppx, JsonObjectsTracker.Polygon* p)
	{
	}

	internal unsafe static void NoOpOeMetadata(boost.oe* ppx, JsonObjectsTracker.Metadata* p)
	{
	}

	internal unsafe static void NoOpOdText(boost.od* ppx, JsonObjectsTracker.Text* p)
	{
	}

	internal unsafe static void NoOpOfBBObject(boost.of* ppx, JsonObjectsTracker.BBObject* p)
	{
	}

	internal unsafe static void NoOpOptionalLinkRange(OptionalLink* _First, OptionalLink* _Last)
	{
	}

	internal unsafe static Element* IdentityElement(Element* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Stores the element's address in self; the This and Exact variants below do the same, and
	/// their extra tag argument is ignored.
	/// </summary>
	internal unsafe static vh* AssignElementToVh(vh* self, Element* element)
	{
		*(long*)self = (long)element;
		return self;
	}

	internal unsafe static CopyHolder* IdentityCopyHolder(CopyHolder* self)
	{
		return self;
	}

	internal unsafe static vi* AssignElementToVi(vi* self, Element* element)
	{
		*(long*)self = (long)element;
		return self;
	}

	internal unsafe static mj* IdentityMj(mj* _Arg)
	{
		return _Arg;
	}

	internal unsafe static _One_then_variadic_args_t* IdentityOneThenVariadicTag(_One_then_variadic_args_t* _Arg)
	{
		return _Arg;
	}

	internal unsafe static boost.io.detail.sc* IdentityScPointer(boost.io.detail.sc* _Ptr)
	{
		return _Ptr;
	}

	/// <summary>
	/// The allocator argument is ignored and only DestroySc is called; unlike ReleaseScBuffer,
	/// there is no delete here.
	/// </summary>
	internal unsafe static void ReleaseScWrapper(sd* allocator, boost.io.detail.sc* _Ptr)
	{
		DestroySc(_Ptr);
	}

	internal unsafe static qz** IdentityQzPointer(qz** _Val)
	{
		return _Val;
	}

	internal unsafe static void NoOpUzQz(uz* allocator, qz** _Ptr)
	{
	}

	internal unsafe static void NoOpPoint2RangeTagged(Point2* first, Point2* last, rs* allocator, TagArg tag)
	{
	}

	internal unsafe static Point2* IdentityPoint2(Point2* _Ptr)
	{
		return _Ptr;
	}

	/// <summary>
	/// Same arithmetic as CountPoint2Range; the tag argument is not read.
	/// </summary>
	internal unsafe static long CountPoint2RangeTagged(Point2** _First, Point2** _Last, random_access_iterator_tag tag)
	{
		return *(long*)_Last - *(long*)_First >> 3;
	}

	/// <summary>
	/// Returns _Src unchanged; the offset argument is not read. OffsetInt, OffsetSc and OffsetNk
	/// behave the same.
	/// </summary>
	internal unsafe static Point2* OffsetPoint2(Point2* _Src, long offset)
	{
		return _Src;
	}

	/// <summary>
	/// Overwrites the iterator slot with _UIt; the previous value is discarded.
	/// </summary>
	internal unsafe static void AssignPoint2Iterator(Point2** _It, Point2* _UIt)
	{
		*(long*)_It = (long)_UIt;
	}

	internal unsafe static int* IdentityIntPointer(int* _Ptr)
	{
		return _Ptr;
	}

	internal unsafe static long CountIntRangeTagged(int** _First, int** _Last, random_access_iterator_tag tag)
	{
		return *(long*)_Last - *(long*)_First >> 2;
	}

	internal unsafe static int* OffsetInt(int* _Src, long offset)
	{
		return _Src;
	}

	internal unsafe static _Really_trivial_ptr_iterator_tag* ReturnReallyTrivialTag(_Really_trivial_ptr_iterator_tag* tag, int** first, int** last)
	{
		return tag;
	}

	internal unsafe static void AssignIntIterator(int** _It, int* _UIt)
	{
		*(long*)_It = (long)_UIt;
	}

	internal unsafe static Buffer* IdentityBuffer(Buffer* _Val)
	{
		return _Val;
	}

	internal unsafe static sbyte* IdentitySbytePointer(sbyte* _Ptr)
	{
		return _Ptr;
	}

	/// <summary>
	/// DestroySc always runs first; bit 0 of flags alone decides whether the 144-byte block is also
	/// deleted, so flags 3 deletes and flags 2 does not. Self is returned in both cases.
	/// </summary>
	internal unsafe static void* ReleaseScBuffer(boost.io.detail.sc* self, uint flags)
	{
		DestroySc(self);
		if ((flags & 1u) != 0u)
		{
			delete(self, 144UL);
		}
		return self;
	}

	internal unsafe static void NoOpVk(vk* self)
	{
	}

	internal unsafe static void NoOpBBObjectPointer(JsonObjectsTracker.BBObject* obj)
	{
	}

	internal unsafe static void NoOpTextPointer(JsonObjectsTracker.Text* obj)
	{
	}

	internal unsafe static void NoOpMetadataPointer(JsonObjectsTracker.Metadata* obj)
	{
	}

	internal unsafe static void NoOpPolygonPointer(JsonObjectsTracker.Polygon* obj)
	{
	}

	internal unsafe static void NoOpMLinePointer(JsonObjectsTracker.MLine* obj)
	{
	}

	internal unsafe static void NoOpOptionalFinalScPair(OptionalFinal* self, boost.io.detail.sc* first, boost.io.detail.sc* last)
	{
	}

	/// <summary>
	/// Forwards the range and destination to idh with self seen as sd*; the Tagged variant does the
	/// same and ignores its tag.
	/// </summary>
	internal unsafe static void UninitializedCopyScRange(OptionalFinal* self, boost.io.detail.sc* _First, boost.io.detail.sc* _Last, boost.io.detail.sc* _Dest)
	{
		idh(_First, _Last, _Dest, (sd*)self);
	}

	/// <summary>
	/// A fixed count, the same threshold AllocateScArray and ComputeBytesFor144Elements compare
	/// _Count against; self is not read.
	/// </summary>
	internal unsafe static ulong MaxScCount(OptionalFinal* self)
	{
		return 128102389400760775UL;
	}

	internal unsafe static boost.io.detail.sc* AllocateScArray(sd* allocator, ulong _Count)
	{
		ulong num = _Count * 144UL;
		if (128102389400760775UL < _Count)
		{
			num = ulong.MaxValue;
		}
		void* ptr;
		// The 4096-byte boundary is the same in AllocateTrArray and AllocateQzArray, so all three
		// allocators split sizes the same way.
		if (num >= 4096UL)
		{
			ptr = AllocateAligned(num);
		}
		else if (num != 0UL)
		{
			ptr = @new(num);
		}
		else
		{
			ptr = null;
		}
		return (boost.io.detail.sc*)ptr;
	}

	/// <summary>
	/// MaxOxCount and MaxSiCount return this same fixed limit and ignore their allocator argument.
	/// </summary>
	internal unsafe static ulong MaxOxCount(ox* allocator)
	{
		return 288230376151711743UL;
	}

	/// <summary>
	/// Only the first byte is read, as signed, so any nonzero byte, negative values included,
	/// counts as set; IsOptionalDetailTagZero is the exact opposite.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsOptionalDetailTagNonZero(boost.OptionalDetailTag* self)
	{
		return *(sbyte*)self != 0;
	}

	/// <summary>
	/// Compares as unsigned, so order follows address order even above 2^63; IsMsLessThan is its
	/// negation, while DifferenceMs subtracts as signed.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsMsNotLessThan(ms* self, ms* _Right)
	{
		return (ulong)(*(long*)self) >= (ulong)(*(long*)_Right);
	}

	/// <summary>
	/// Zeros only the first byte of self and leaves the rest alone; the Uv, Uw, Ux and Uy versions
	/// do the same.
	/// </summary>
	internal unsafe static boost.detail.uu* ClearUuByte(boost.detail.uu* self)
	{
		*(sbyte*)self = 0;
		return self;
	}

	internal unsafe static boost.detail.uv* ClearUvByte(boost.detail.uv* self)
	{
		*(sbyte*)self = 0;
		return self;
	}

	internal unsafe static boost.detail.uw* ClearUwByte(boost.detail.uw* self)
	{
		*(sbyte*)self = 0;
		return self;
	}

	internal unsafe static boost.detail.ux* ClearUxByte(boost.detail.ux* self)
	{
		*(sbyte*)self = 0;
		return self;
	}

	internal unsafe static boost.detail.uy* ClearUyByte(boost.detail.uy* self)
	{
		*(sbyte*)self = 0;
		return self;
	}

	internal unsafe static ulong MaxScElementCount(sd* allocator)
	{
		return 128102389400760775UL;
	}

	internal unsafe static sd* ReinterpretAsSd(sb* self)
	{
		return (sd*)self;
	}

	internal unsafe static void UninitializedCopyScRangeTagged(OptionalFinal* self, boost.io.detail.sc* _First, boost.io.detail.sc* _Last, boost.io.detail.sc* _Dest, TagArg tag)
	{
		idh(_First, _Last, _Dest, (sd*)self);
	}

	internal unsafe static ulong MaxSiCount(si* allocator)
	{
		return 288230376151711743UL;
	}

	internal unsafe static si* ReinterpretAsSi(rc* self)
	{
		return (si*)self;
	}

	/// <summary>
	/// Returns the pointer stored in self, not self's own address; GetTaPointer does the same for
	/// ta.
	/// </summary>
	internal unsafe static uint* GetVqPointer(vq* self)
	{
		return *(uint**)self;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsOptionalDetailTagZero(boost.OptionalDetailTag* self)
	{
		return *(sbyte*)self == 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsMsLessThan(ms* self, ms* _Right)
	{
		return (ulong)(*(long*)self) < (ulong)(*(long*)_Right);
	}

	internal unsafe static sd* ReinterpretAsSdFromTe(te* self)
	{
		return (sd*)self;
	}

	internal unsafe static si* ReinterpretAsSiFromTh(th* self)
	{
		return (si*)self;
	}

	/// <summary>
	/// Advances through iad with self seen as nj*, then returns self for chaining.
	/// </summary>
	internal unsafe static nk* AdvanceNk(nk* self, long _Off)
	{
		iad((nj*)self, _Off);
		return self;
	}

	internal unsafe static uint* GetTaPointer(ta* self)
	{
		return *(uint**)self;
	}

	internal unsafe static locale* ReinterpretAsLocale(boost.optional_detail.to* self)
	{
		return (locale*)self;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsPlTrue(boost.optional_detail.pl* self)
	{
		return *(sbyte*)self != 0;
	}

	/// <summary>
	/// Base pointer from self plus _Pos × 4: index 3 is base + 12, with no bounds check.
	/// </summary>
	internal unsafe static uint* ElementAtTa(ta* self, ulong _Pos)
	{
		return (uint*)((long)(_Pos * 4UL) + *(long*)self);
	}

	/// <summary>
	/// Copies ta's stored pointer into vs, source first and target second.
	/// </summary>
	internal unsafe static vs* CopyTaToVs(ta* source, vs* target)
	{
		*(long*)target = *(long*)source;
		return target;
	}

	/// <summary>
	/// Rounds up to whole groups of 32: 0 gives 0, 1 gives 1, 32 gives 1 and 33 gives 2.
	/// </summary>
	internal static ulong ComputeBitWordCount(ulong _Count)
	{
		return _Count + 31UL >> 5;
	}

	internal unsafe static ulong MaxULongLimit(pk* self)
	{
		return long.MaxValue;
	}

	internal unsafe static locale* ReinterpretOptionalAsLocale(boost.optional_detail.to* self)
	{
		return (locale*)self;
	}

	internal unsafe static void NoOpNjPair(nj* self, nj* _Right)
	{
	}

	/// <summary>
	/// Moves the stored pointer by _Off × 4 bytes: _Off 3 on 0x100 gives 0x10C, and a negative _Off
	/// moves back. AdvanceNl does the same for nl.
	/// </summary>
	internal unsafe static vs* AdvanceVs(vs* self, long _Off)
	{
		*(long*)self = *(long*)self + _Off * 4L;
		return self;
	}

	/// <summary>
	/// Only _Parg is stored; _Pvector is not read. InitNlFromPointer matches.
	/// </summary>
	internal unsafe static vs* InitVsFromPointer(vs* self, uint* _Parg, _Container_base0* _Pvector)
	{
		*(long*)self = (long)_Parg;
		return self;
	}

	internal unsafe static void NoOpTaRange(ta* self, uint* first, uint* last)
	{
	}

	/// <summary>
	/// MaxTaCount and MaxTrCount both return the threshold AllocateTrArray checks; their arguments
	/// are ignored.
	/// </summary>
	internal unsafe static ulong MaxTaCount(ta* self)
	{
		return 4611686018427387903UL;
	}

	internal unsafe static void* ReinterpretAsVoidPointer(boost.optional_detail.to* self)
	{
		return self;
	}

	internal unsafe static nl* AdvanceNl(nl* self, long _Off)
	{
		*(long*)self = *(long*)self + _Off * 4L;
		return self;
	}

	internal unsafe static nl* InitNlFromPointer(nl* self, uint* _Parg, _Container_base0* _Pvector)
	{
		*(long*)self = (long)_Parg;
		return self;
	}

	internal unsafe static tr* ReinterpretAsTr(tq* self)
	{
		return (tr*)self;
	}

	internal unsafe static ulong MaxTrCount(tr* allocator)
	{
		return 4611686018427387903UL;
	}

	internal unsafe static tr* ReinterpretAsTrFromTs(ts* self)
	{
		return (tr*)self;
	}

	internal unsafe static void NoOpNlOffset(nl* self, long _Off)
	{
	}

	/// <summary>
	/// Passes the fixed value 4 and the character to jrv and returns its answer, marshalled as one
	/// byte.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsCharacterInFacet(ds* fac, sbyte c)
	{
		return jrv(fac, 4, c);
	}

	/// <summary>
	/// Forwards the character and the default to jrx unchanged; what comes back is jrx's result.
	/// </summary>
	internal unsafe static sbyte GetCharacterOrDefault(ds* fac, sbyte c, sbyte deflt)
	{
		return jrx(fac, c, deflt);
	}

	/// <summary>
	/// One more indirection than AssignFacetBaseHq: copies the pointer stored at facet, not facet's
	/// own address; the tag is ignored.
	/// </summary>
	internal unsafe static ht* AssignFacetBasePointer(ht* self, _Zero_then_variadic_args_t tag, _Facet_base** facet)
	{
		*(long*)self = *(long*)facet;
		return self;
	}

	/// <summary>
	/// The tag is ignored; self goes to iez as rc* with the element pointer.
	/// </summary>
	internal unsafe static sj* CreateSjFromElement(ox* self, _Not_a_node_tag tag, Element* _Val)
	{
		return iez((rc*)self, _Val);
	}

	internal unsafe static mj* IdentityMjHandle(mj* _Arg)
	{
		return _Arg;
	}

	internal unsafe static void NoOpFiVoid(fi* os, void* x)
	{
	}

	/// <summary>
	/// Reads the int that x points at and passes that value to OutputInt; WriteIntPointerToStream
	/// does the same through a typed pointer.
	/// </summary>
	internal unsafe static void WriteIntToStream(fi* os, void* x)
	{
		OutputInt(os, *(int*)x);
	}

	internal unsafe static void NoOpStreamOutput(fi* os, void* x)
	{
	}

	internal unsafe static void WriteElementToStream(fi* os, void* x)
	{
		OutputElement(os, (Element*)x);
	}

	internal unsafe static void NoOpStreamOutputTwo(fi* os, void* x)
	{
	}

	/// <summary>
	/// x itself is the start of the C string, as in WriteAuToStream.
	/// </summary>
	internal unsafe static void WriteSbytePointerToStream(fi* os, void* x)
	{
		OutputCString(os, (sbyte*)x);
	}

	internal unsafe static void NoOpStreamOutputThree(fi* os, void* x)
	{
	}

	/// <summary>
	/// Reads a string pointer stored at x and writes that string, the same as
	/// WriteSbytePointerValueToStream; no long value is read.
	/// </summary>
	internal unsafe static void WriteLongToStream(fi* os, void* x)
	{
		OutputCString(os, *(sbyte**)x);
	}

	internal unsafe static void NoOpOptionalLinkRangeCn(OptionalLink* first, OptionalLink* last, cn tag)
	{
	}

	internal unsafe static boost.OptionalDetailLink* IdentityOptionalDetailLinkHandle(boost.OptionalDetailLink* _Arg)
	{
		return _Arg;
	}

	internal unsafe static vh* AssignElementToVhThis(vh* self, Element* _This_arg)
	{
		*(long*)self = (long)_This_arg;
		return self;
	}

	internal unsafe static piecewise_construct_t* IdentityPiecewiseTag(piecewise_construct_t* _Arg)
	{
		return _Arg;
	}

	internal unsafe static vh* IdentityVh(vh* _Arg)
	{
		return _Arg;
	}

	internal unsafe static CopyHolder* IdentityCopyHolderHandle(CopyHolder* _Arg)
	{
		return _Arg;
	}

	internal unsafe static PairBase* IdentityPairBase(PairBase* _Arg)
	{
		return _Arg;
	}

	internal unsafe static PairBase* IdentityPairBaseHandle(PairBase* _Arg)
	{
		return _Arg;
	}

	internal unsafe static vi* AssignElementToViThis(vi* self, Element* _This_arg)
	{
		*(long*)self = (long)_This_arg;
		return self;
	}

	internal unsafe static vi* IdentityVi(vi* _Arg)
	{
		return _Arg;
	}

	internal unsafe static MapFrame* IdentityMapFrameHandle(MapFrame* _Arg)
	{
		return _Arg;
	}

	internal unsafe static MapFrame* IdentityMapFrameAlias(MapFrame* _Arg)
	{
		return _Arg;
	}

	internal unsafe static SwapHandle* IdentitySwapHandleHandle(SwapHandle* _Arg)
	{
		return _Arg;
	}

	internal unsafe static SwapHandle* IdentitySwapHandleAlias(SwapHandle* _Arg)
	{
		return _Arg;
	}

	internal unsafe static boost.detail.uu* IdentityUu(boost.detail.uu* o)
	{
		return o;
	}

	/// <summary>
	/// The Null helpers always return null and ignore their argument, while the matching Identity
	/// helpers return it unchanged.
	/// </summary>
	internal unsafe static boost.detail.uu* NullUu(boost.detail.uu* unused)
	{
		return null;
	}

	internal unsafe static boost.detail.uv* IdentityUv(boost.detail.uv* o)
	{
		return o;
	}

	internal unsafe static boost.detail.uv* NullUv(boost.detail.uv* unused)
	{
		return null;
	}

	internal unsafe static boost.detail.uw* IdentityUw(boost.detail.uw* o)
	{
		return o;
	}

	internal unsafe static boost.detail.uw* NullUw(boost.detail.uw* unused)
	{
		return null;
	}

	internal unsafe static boost.detail.ux* IdentityUx(boost.detail.ux* o)
	{
		return o;
	}

	internal unsafe static boost.detail.ux* NullUx(boost.detail.ux* unused)
	{
		return null;
	}

	internal unsafe static boost.detail.uy* IdentityUy(boost.detail.uy* o)
	{
		return o;
	}

	internal unsafe static boost.detail.uy* NullUy(boost.detail.uy* unused)
	{
		return null;
	}

	/// <summary>
	/// Same saturation as AllocateScArray: 2 gives 288, and a count above 128102389400760775 gives
	/// ulong.MaxValue.
	/// </summary>
	internal static ulong ComputeBytesFor144Elements(ulong _Count)
	{
		ulong num = _Count * 144UL;
		ulong result;
		if (128102389400760775UL >= _Count)
		{
			result = num;
		}
		else
		{
			result = ulong.MaxValue;
		}
		return result;
	}

	/// <summary>
	/// Uses signed division rather than a shift: 432 bytes gives 3, and 300 bytes drops the
	/// remainder and gives 2. CountScRangeTagged matches.
	/// </summary>
	internal unsafe static long CountScRange(boost.io.detail.sc** _First, boost.io.detail.sc** _Last)
	{
		return (*(long*)_Last - *(long*)_First) / 144L;
	}

	/// <summary>
	/// Both nk values are passed by value, so igk works on copies while the flag is shared through
	/// its pointer.
	/// </summary>
	internal unsafe static void FillNkRangeWithFlag(nk _First, nk _Last, bool* _Val)
	{
		igk(_First, _Last, _Val);
	}

	internal unsafe static uint* IdentityUintPointer(uint* _Ptr)
	{
		return _Ptr;
	}

	internal unsafe static tt* IdentityTt(tt* _Val)
	{
		return _Val;
	}

	/// <summary>
	/// Runs iep on self seen as SgBase* and returns self; FinishMapFrame does the same,
	/// FinishMapOwner and FinishPairBase use ies, and FinishMapQueue uses iet.
	/// </summary>
	internal unsafe static NodeAny* FinishNodeAny(NodeAny* self)
	{
		iep((SgBase*)self);
		return self;
	}

	/// <summary>
	/// Reuses DeallocateQzNode, so the node is freed with the 80-byte size.
	/// </summary>
	internal unsafe static void DeallocateRbNode(rb* self, qz* _Pnode)
	{
		DeallocateQzNode((uz*)self, _Pnode);
	}

	internal unsafe static MapOwner* FinishMapOwner(MapOwner* self)
	{
		ies((SsBase*)self);
		return self;
	}

	/// <summary>
	/// Forwards to DeallocateRk with self seen as st*; DeallocateRqNode and DeallocateRcNode follow
	/// the same pattern for their own node types.
	/// </summary>
	internal unsafe static void DeallocateRmNode(rm* self, rk* _Pnode)
	{
		DeallocateRk((st*)self, _Pnode);
	}

	internal unsafe static MapQueue* FinishMapQueue(MapQueue* self)
	{
		iet((SwBase*)self);
		return self;
	}

	internal unsafe static void DeallocateRqNode(rq* self, rn* _Pnode)
	{
		DeallocateRn((sz*)self, _Pnode);
	}

	/// <summary>
	/// Forwards the range and destination to igv with self seen as tr*; the Tagged variant is
	/// identical and ignores its tag.
	/// </summary>
	internal unsafe static void UninitializedCopyTa(ta* self, uint* _First, uint* _Last, uint* _Dest)
	{
		igv(_First, _Last, _Dest, (tr*)self);
	}

	internal unsafe static uint* AllocateTrArray(tr* allocator, ulong _Count)
	{
		ulong num = _Count * 4UL;
		if (4611686018427387903UL < _Count)
		{
			num = ulong.MaxValue;
		}
		void* ptr;
		if (num >= 4096UL)
		{
			ptr = AllocateAligned(num);
		}
		else if (num != 0UL)
		{
			ptr = @new(num);
		}
		else
		{
			ptr = null;
		}
		return (uint*)ptr;
	}

	internal unsafe static qz* AllocateQzArray(uz* allocator, ulong _Count)
	{
		ulong num = _Count * 80UL;
		if (230584300921369395UL < _Count)
		{
			num = ulong.MaxValue;
		}
		void* ptr;
		if (num >= 4096UL)
		{
			ptr = AllocateAligned(num);
		}
		else if (num != 0UL)
		{
			ptr = @new(num);
		}
		else
		{
			ptr = null;
		}
		return (qz*)ptr;
	}

	internal unsafe static void UninitializedCopyTaTagged(ta* self, uint* _First, uint* _Last, uint* _Dest, TagArg tag)
	{
		igv(_First, _Last, _Dest, (tr*)self);
	}

	/// <summary>
	/// Returns the pointer stored in the iterator, the same slot DifferenceMs and the Ms
	/// comparisons read.
	/// </summary>
	internal unsafe static sbyte* GetMsPointer(ms* _It)
	{
		return *(sbyte**)_It;
	}

	internal unsafe static _Facet_base** IdentityFacetBasePointer(_Facet_base** _Arg)
	{
		return _Arg;
	}

	internal unsafe static void NoOpFiInt(fi* os, int* x)
	{
	}

	internal unsafe static void WriteIntPointerToStream(fi* os, int* x)
	{
		OutputInt(os, *x);
	}

	internal unsafe static void NoOpFiElement(fi* os, Element* x)
	{
	}

	internal unsafe static void WriteElementValueToStream(fi* os, Element* x)
	{
		OutputElement(os, x);
	}

	internal unsafe static void NoOpFiAu(fi* os, g.au* x)
	{
	}

	/// <summary>
	/// x itself is handed to OutputCString as the start of the string.
	/// </summary>
	internal unsafe static void WriteAuToStream(fi* os, g.au* x)
	{
		OutputCString(os, (sbyte*)x);
	}

	internal unsafe static void NoOpFiSbytePointer(fi* os, sbyte** x)
	{
	}

	internal unsafe static void WriteSbytePointerValueToStream(fi* os, sbyte** x)
	{
		OutputCString(os, *x);
	}

	internal unsafe static vh* AssignElementToVhExact(vh* self, _Exact_args_t tag, Element* _This_arg)
	{
		*(long*)self = (long)_This_arg;
		return self;
	}

	internal unsafe static PairCursor* IdentityPairCursor(PairCursor* _Arg)
	{
		return _Arg;
	}

	internal unsafe static vi* AssignElementToViExact(vi* self, _Exact_args_t tag, Element* _This_arg)
	{
		*(long*)self = (long)_This_arg;
		return self;
	}

	internal unsafe static OptionalBase* IdentityOptionalBase(OptionalBase* _Arg)
	{
		return _Arg;
	}

	internal unsafe static pe* IdentityPe(pe* _Arg)
	{
		return _Arg;
	}

	internal unsafe static boost.io.detail.sc* IdentityScHandle(boost.io.detail.sc* _Ptr)
	{
		return _Ptr;
	}

	internal unsafe static long CountScRangeTagged(boost.io.detail.sc** _First, boost.io.detail.sc** _Last, random_access_iterator_tag tag)
	{
		return (*(long*)_Last - *(long*)_First) / 144L;
	}

	internal unsafe static boost.io.detail.sc* OffsetSc(boost.io.detail.sc* _Src, long offset)
	{
		return _Src;
	}

	internal unsafe static void AssignScIterator(boost.io.detail.sc** _It, boost.io.detail.sc* _UIt)
	{
		*(long*)_It = (long)_UIt;
	}

	internal unsafe static void NoOpNkRange(nk* _First, nk* _Last)
	{
	}

	internal unsafe static nk* IdentityNkPointer(nk* _It)
	{
		return _It;
	}

	internal unsafe static nk* OffsetNk(nk* _It, long offset)
	{
		return _It;
	}

	internal unsafe static _Really_trivial_ptr_iterator_tag* ReturnReallyTrivialTagUint(_Really_trivial_ptr_iterator_tag* tag, uint** first, uint** last)
	{
		return tag;
	}

	/// <summary>
	/// Copies the pointer in source into _Ptr; source is left unchanged and the allocator is not
	/// read.
	/// </summary>
	internal unsafe static void AssignQzPointer(uz* allocator, qz** _Ptr, qz** source)
	{
		*(long*)_Ptr = *(long*)source;
	}

	internal unsafe static long CountUintRange(uint** _First, uint** _Last)
	{
		return *(long*)_Last - *(long*)_First >> 2;
	}

	/// <summary>
	/// Passes both tags to iis as pl* and returns self.
	/// </summary>
	internal unsafe static boost.OptionalDetailTag* AssignOptionalDetailTagFromRhs(boost.OptionalDetailTag* self, boost.OptionalDetailTag* rhs)
	{
		iis((boost.optional_detail.pl*)self, (boost.optional_detail.pl*)rhs);
		return self;
	}

	internal unsafe static void NoOpVz(vz* self)
	{
	}

	internal unsafe static MapFrame* FinishMapFrame(MapFrame* self)
	{
		iep((SgBase*)self);
		return self;
	}

	/// <summary>
	/// MaxOptionalCopy4Count and MaxPairCopyCount return the same threshold AllocateQzArray checks;
	/// self is not read.
	/// </summary>
	internal unsafe static ulong MaxOptionalCopy4Count(OptionalCopy4* self)
	{
		return 230584300921369395UL;
	}

	/// <summary>
	/// Forwards to DeallocateSj with self seen as si*.
	/// </summary>
	internal unsafe static void DeallocateRcNode(rc* self, sj* _Pnode)
	{
		DeallocateSj((si*)self, _Pnode);
	}

	internal unsafe static PairBase* FinishPairBase(PairBase* self)
	{
		ies((SsBase*)self);
		return self;
	}

	internal unsafe static ulong MaxPairCopyCount(PairCopy* self)
	{
		return 230584300921369395UL;
	}
}
