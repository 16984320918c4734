/*
 * Stand-in for the native half of the CytaVik mixed-mode module (STL, boost and jsoncpp internals,
 * the tracker and graphics classes, the C runtime's start-up): these are only the declarations that
 * Module1's managed helpers name. Each native type is an empty struct in the namespace its uses
 * name; Module1 reaches their memory through pointers only.
 */
using System;

/// <summary>
/// These structs are empty, so C# gives each a size of 1 byte, unlike the native classes they name;
/// sizeof or pointer arithmetic on them does not follow the native layout.
/// </summary>
internal struct Buffer { }
internal struct Color { }
internal struct Element { }
internal struct GraphicsWrapper { }
internal struct Image { }
internal struct LongBlock8B { }
internal struct MetadataView { }
internal struct Point2 { }
internal struct Rectangle2 { }
internal struct TagArg { }
internal struct VectorBase { }
internal struct _iobuf { }
internal struct Graphics
{
  internal struct Transform2Matrix { }
}
namespace Json
{
  internal struct PathArgument { }
  internal struct StyledStreamWriter { }
  internal struct StyledWriter { }
  internal struct Value
  {
    internal struct CZString { }
    internal struct ValueHolder { }
  }
  internal struct ValueConstIterator { }
  internal struct ValueIterator { }
  internal struct ValueIteratorBase { }
}
internal struct JsonObjectsTracker
{
  internal struct BBObject { }
  internal struct MLine { }
  internal struct Metadata { }
  internal struct Polygon { }
  internal struct RenderObject { }
  internal struct Text { }
}
namespace boost
{
  internal struct OptionalDetailLink { }
  internal struct OptionalDetailTag { }
  namespace detail
  {
    internal struct shared_count { }
    internal struct sp_any_pointer { }
    internal struct sp_counted_base { }
    internal struct uu { }
    internal struct uv { }
    internal struct uw { }
    internal struct ux { }
    internal struct uy { }
  }
  namespace exception_detail
  {
    internal struct ErrorInfoPtr { }
    internal struct error_info_container { }
  }
  namespace io
  {
    namespace detail
    {
      internal struct sc { }
    }
  }
  internal struct none_t
  {
    internal struct init_tag { }
  }
  internal struct nx { }
  internal struct ob { }
  internal struct od { }
  internal struct oe { }
  internal struct of { }
  namespace optional_detail
  {
    internal struct StorageBase { }
    internal struct pl { }
    internal struct to { }
  }
  namespace optional_ns
  {
    internal struct in_place_init_if_t
    {
      internal struct init_tag { }
    }
    internal struct in_place_init_t
    {
      internal struct init_tag { }
    }
  }
}
internal struct g
{
  internal struct au { }
}
namespace msclr
{
  namespace interop
  {
    namespace details
    {
      internal struct HandleBox { }
    }
  }
}
namespace std
{
  internal struct Allocator { }
  internal struct Buffer
  {
    internal struct _Bxty { }
  }
  internal struct ByteBuffer { }
  internal struct CopyHolder { }
  internal struct EdgeArg { }
  internal struct Element { }
  internal struct HeadBase { }
  internal struct IndexTable { }
  internal struct IntArray { }
  internal struct ListBase { }
  internal struct ListCursor { }
  internal struct ListEnd { }
  internal struct ListHead { }
  internal struct ListIterator { }
  internal struct ListIteratorBase { }
  internal struct ListIteratorLink { }
  internal struct ListNode { }
  internal struct ListProxy { }
  internal struct MapAny { }
  internal struct MapFrame { }
  internal struct MapOwner { }
  internal struct MapQueue { }
  internal struct NodeAllocator { }
  internal struct NodeAny { }
  internal struct NodeFactory { }
  internal struct NodeIterator { }
  internal struct NodeSlot { }
  internal struct OptionalBase { }
  internal struct OptionalCopy { }
  internal struct OptionalCopy2 { }
  internal struct OptionalCopy3 { }
  internal struct OptionalCopy4 { }
  internal struct OptionalCursor { }
  internal struct OptionalEq { }
  internal struct OptionalFinal { }
  internal struct OptionalHolder { }
  internal struct OptionalIter { }
  internal struct OptionalIter2 { }
  internal struct OptionalKey { }
  internal struct OptionalLink { }
  internal struct OptionalLink2 { }
  internal struct PairBase { }
  internal struct PairCopy { }
  internal struct PairCursor { }
  internal struct PointerArray { }
  internal struct PointerTable { }
  internal struct SgBase { }
  internal struct SsBase { }
  internal struct StringBaseAlt { }
  internal struct StringProxy { }
  internal struct SwBase { }
  internal struct SwapHandle { }
  internal struct TableEnd { }
  internal struct TableProxy { }
  internal struct TableProxyAlt { }
  internal struct TableView { }
  internal struct TagArg { }
  internal struct VectorBase { }
  internal struct VectorProxy { }
  internal struct _Container_base0 { }
  internal struct _Container_base12 { }
  internal struct _Distance_unknown { }
  internal struct _Exact_args_t { }
  internal struct _General_ptr_iterator_tag { }
  internal struct _Facet_base { }
  internal struct _Iterator_base0 { }
  internal struct _Iterator_base12 { }
  internal struct _Not_a_node_tag { }
  internal struct _One_then_variadic_args_t { }
  internal struct _Really_trivial_ptr_iterator_tag { }
  internal struct _Trivially_copyable_ptr_iterator_tag { }
  internal struct _Unused_parameter { }
  internal struct _Zero_then_variadic_args_t { }
  internal struct aaa { }
  internal struct aab { }
  internal struct aac { }
  internal struct aad { }
  internal struct aae { }
  internal struct aaf { }
  internal struct aag { }
  internal struct aah { }
  internal struct aai { }
  internal struct aaj { }
  internal struct aak { }
  internal struct cn { }
  internal struct ds { }
  internal struct exception { }
  internal struct exception_ptr { }
  internal struct fi { }
  internal struct gw { }
  internal struct hq { }
  internal struct hr { }
  internal struct ht { }
  internal struct ios_base { }
  internal struct locale { }
  internal struct mj { }
  internal struct mk { }
  internal struct ms { }
  internal struct nj { }
  internal struct nk { }
  internal struct nl { }
  internal struct ox { }
  internal struct pe { }
  internal struct ph { }
  internal struct piecewise_construct_t { }
  internal struct pk { }
  internal struct qn { }
  internal struct qr { }
  internal struct qv { }
  internal struct qz { }
  internal struct random_access_iterator_tag { }
  internal struct rb { }
  internal struct rc { }
  internal struct rg { }
  internal struct rj { }
  internal struct rk { }
  internal struct rm { }
  internal struct rn { }
  internal struct rq { }
  internal struct rr { }
  internal struct rs { }
  internal struct rz { }
  internal struct sa { }
  internal struct sb { }
  internal struct sd { }
  internal struct sh { }
  internal struct si { }
  internal struct sj { }
  internal struct so { }
  internal struct sp { }
  internal struct st { }
  internal struct sz { }
  internal struct ta { }
  internal struct tb { }
  internal struct tc { }
  internal struct td { }
  internal struct te { }
  internal struct th { }
  internal struct tq { }
  internal struct tr { }
  internal struct ts { }
  internal struct tp { }
  internal struct tt { }
  internal struct uz { }
  internal struct vh { }
  internal struct vi { }
  internal struct vk { }
  internal struct vq { }
  internal struct vs { }
  internal struct vz { }
  internal struct yj { }
  internal struct yk
  {
    public static extern implicit operator yj(yk value);
  }
  internal struct yl
  {
    internal struct _Copy_tag { }
  }
  internal struct ym { }
  internal struct yn { }
  internal struct yp { }
  internal struct yr { }
  internal struct ys { }
  internal struct yv { }
  internal struct yx { }
  internal struct yy { }
  internal struct za { }
  internal struct zb { }
  internal struct zc { }
  internal struct ze { }
  internal struct zf { }
  internal struct zg { }
  internal struct zh { }
  internal struct zi { }
  internal struct zj { }
  internal struct zk { }
  internal struct zm { }
  internal struct zn { }
  internal struct zx { }
}
internal struct Logger
{
  internal enum Level { kDebug }
}
namespace Json
{
  /// <summary>
  /// jsoncpp's CommentPlacement ends with a fourth member, numberOfCommentPlacement, which this
  /// stub leaves out.
  /// </summary>
  internal enum CommentPlacement { commentBefore, commentAfterOnSameLine, commentAfter }
}
/// <summary>
/// The MSVC runtime's enum also has initializing and initialized; this stub keeps only
/// uninitialized.
/// </summary>
internal enum __scrt_native_startup_state { uninitialized }
namespace ModuleLoading
{
  internal class ModuleLoadException : Exception
  {
    internal ModuleLoadException(string message) : base(message) { }
    internal ModuleLoadException(string message, Exception innerException) : base(message, innerException) { }
  }
  internal class ModuleLoadExceptionHandlerException : ModuleLoadException
  {
    internal ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException)
      : base(message, innerException)
    {
      // The nested exception is kept only in Data here, whereas the C++/CLI runtime's class
      // exposes it as a NestedException property.
      Data["NestedException"] = nestedException;
    }
  }
  internal class ModuleUninitializer
  {
    internal static readonly ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();
    internal void AddHandler(EventHandler handler)
    {
      // Each handler goes straight onto DomainUnload; the C++/CLI runtime's ModuleUninitializer
      // also runs its handlers on process exit, which this stub does not.
      AppDomain.CurrentDomain.DomainUnload += handler;
    }
  }
}
