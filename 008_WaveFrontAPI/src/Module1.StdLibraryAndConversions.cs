/*
 * Provides low-level helpers for the wavefront bindings: a hypot wrapper, native-to-managed
 * conversions for backend structures, raw-address cursors over native arrays, and size-limited
 * allocation routines. Each conversion method creates a new managed object from the
 * Velvilia.WaveFrontAPI namespace, passes it with the native pointer to lzo, and then returns it.
 * Each cursor keeps one address in its first eight bytes. The methods that take an element pointer
 * store that address, the Get*Value methods read it back, the Advance methods add a fixed byte
 * stride, and the Equals and NotEqual pairs compare only the addresses. The count-based allocators
 * return null for a zero count. Otherwise they return an AllocateMemory block, or they call
 * ResetState and return null.
 */
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using std;
using Velvilia.WavefrontBackend;

internal partial class Module1
{
    /// <summary>
    /// Returns _hypot's result unchanged, so all handling of extreme or non-finite inputs comes
    /// from _hypot.
    /// </summary>
    internal static double hypot(double x, double y)
    {
        return _hypot(x, y);
    }

    /// <summary>
    /// Copies the exception pointer held in _Rhs into self through __ExceptionPtrCopy. It returns
    /// self, so the call can be chained the way an assignment result is.
    /// </summary>
    [SpecialName]
    internal static unsafe exception_ptr* CopyExceptionPointer(exception_ptr* self, exception_ptr* _Rhs)
    {
        __ExceptionPtrCopy(self, _Rhs);
        return self;
    }

    /// <summary>
    /// Returns _Where unchanged and allocates nothing. size is not checked, so the caller must
    /// already own enough storage at _Where.
    /// </summary>
    internal static unsafe void* AllocateAt(ulong size, void* _Where)
    {
        return _Where;
    }

    /// <summary>
    /// The cleanup paths in the CopyBytePointer helpers below call this two-pointer delete, and its
    /// body is empty.
    /// </summary>
    internal static unsafe void delete(void* ptr, void* place)
    {
    }

    internal static unsafe sbyte* MoveBytes(sbyte* _First1, sbyte* _First2, ulong _Count)
    {
        sbyte* _Mid_result;
        // Both branches return the destination. A zero count skips memmove entirely. Otherwise
        // memmove's own result is passed back, which the C library defines as its first argument.
        // memmove also lets the source and destination ranges overlap.
        if (_Count == 0)
        {
            _Mid_result = _First1;
        }
        else
        {
            _Mid_result = (sbyte*)memmove(_First1, _First2, _Count);
        }

        return _Mid_result;
    }

    /// <summary>
    /// Copies exactly one byte from _Right into _Left. Neither pointer is checked for null.
    /// </summary>
    internal static unsafe void CopyByte(sbyte* _Left, sbyte* _Right)
    {
        *_Left = *_Right;
    }

    internal static unsafe void ResetIterator(_Iterator_base0* self, void* other)
    {
    }

    /// <summary>
    /// Returns null whatever self holds.
    /// </summary>
    internal static unsafe _Container_base0* GetIteratorContainer(_Iterator_base0* self)
    {
        return null;
    }

    internal static unsafe void BindIterator(_Iterator_base12* self, _Container_base12* _Parent)
    {
        // A null parent leaves self untouched. Otherwise the parent's first eight bytes overwrite
        // self's first eight bytes, so self ends up holding the value the container keeps there.
        if (_Parent != default(_Container_base12*))
        {
            *(long*)self = *(long*)_Parent;
        }
    }

    /// <summary>
    /// Returns self without reading other, so this assignment leaves self as it was.
    /// </summary>
    [SpecialName]
    internal static unsafe AssignableHandle* AssignHandle(AssignableHandle* self, AssignableHandle* other)
    {
        return self;
    }

    /// <summary>
    /// Nothing is thrown here. self is reinterpreted as its exception base and handed to
    /// DisposeException. ThrowSystemFault, ThrowSystemError and ThrowIoFailure below follow the
    /// same pattern for their own types.
    /// </summary>
    internal static unsafe void ThrowRuntimeError(runtime_error* self)
    {
        DisposeException((exception*)self);
    }

    /// <summary>
    /// Compares addresses, not contents. Two categories match only when both pointers refer to the
    /// same object.
    /// </summary>
    internal static unsafe bool SameCategory(error_category* self, error_category* _Right)
    {
        return self == _Right;
    }

    /// <summary>
    /// Reads the first four bytes of the error_code as its int value, so that field must stay first
    /// in the layout. GetErrorConditionValue relies on the same layout for error_condition.
    /// </summary>
    internal static unsafe int GetErrorCodeValue(error_code* self)
    {
        return *(int*)self;
    }

    internal static unsafe int GetErrorConditionValue(error_condition* self)
    {
        return *(int*)self;
    }

    internal static unsafe void ThrowSystemFault(_System_error* self)
    {
        DisposeException((exception*)self);
    }

    internal static unsafe void ThrowSystemError(system_error* self)
    {
        DisposeException((exception*)self);
    }

    internal static unsafe void ThrowIoFailure(ios_base.failure* self)
    {
        DisposeException((exception*)self);
    }

    /// <summary>
    /// Reinterprets the frame as an ObjectHeader and passes it to mbq. ReleaseBackendProcessedFrame
    /// and ReleaseSequence below hand their objects to mbq the same way.
    /// </summary>
    internal static unsafe void ReleaseBackendFrame(Frame* self)
    {
        mbq((ObjectHeader*)self);
    }

    /// <summary>
    /// Creates a fresh managed CameraConfiguration and passes it with the native src to lzo, then
    /// returns that same instance. Every ToManaged method below repeats this shape for its own
    /// type.
    /// </summary>
    internal static unsafe Velvilia.WaveFrontAPI.CameraConfiguration ToManagedCameraConfiguration(CameraConfiguration* src)
    {
        Velvilia.WaveFrontAPI.CameraConfiguration _Mid_result = new Velvilia.WaveFrontAPI.CameraConfiguration();
        lzo(_Mid_result, src);
        return _Mid_result;
    }

    internal static unsafe Velvilia.WaveFrontAPI.CameraProperties ToManagedCameraProperties(CameraProperties* src)
    {
        Velvilia.WaveFrontAPI.CameraProperties _Mid_result = new Velvilia.WaveFrontAPI.CameraProperties();
        lzo(_Mid_result, src);
        return _Mid_result;
    }

    internal static unsafe Velvilia.WaveFrontAPI.WavefrontSensor ToManagedWavefrontSensor(WavefrontSensor* src)
    {
        Velvilia.WaveFrontAPI.WavefrontSensor _Mid_result = new Velvilia.WaveFrontAPI.WavefrontSensor();
        lzo(_Mid_result, src);
        return _Mid_result;
    }

    internal static unsafe Velvilia.WaveFrontAPI.ReferenceCreationStepResult ToManagedReferenceCreationStepResult(ReferenceCreationStepResult* src)
    {
        Velvilia.WaveFrontAPI.ReferenceCreationStepResult _Mid_result = new Velvilia.WaveFrontAPI.ReferenceCreationStepResult();
        lzo(_Mid_result, src);
        return _Mid_result;
    }

    internal static unsafe Velvilia.WaveFrontAPI.Frame ToManagedFrame(Frame* src)
    {
        Velvilia.WaveFrontAPI.Frame _Mid_result = new Velvilia.WaveFrontAPI.Frame();
        lzo(_Mid_result, src);
        return _Mid_result;
    }

    internal static unsafe Velvilia.WaveFrontAPI.ReferenceInfo ToManagedReferenceInfo(ReferenceInfo* src)
    {
        Velvilia.WaveFrontAPI.ReferenceInfo _Mid_result = new Velvilia.WaveFrontAPI.ReferenceInfo();
        lzo(_Mid_result, src);
        return _Mid_result;
    }

    internal static unsafe Velvilia.WaveFrontAPI.Reference ToManagedReference(Reference* src)
    {
        Velvilia.WaveFrontAPI.Reference _Mid_result = new Velvilia.WaveFrontAPI.Reference();
        lzo(_Mid_result, src);
        return _Mid_result;
    }

    internal static unsafe Velvilia.WaveFrontAPI.WavefrontData ToManagedWavefrontData(WavefrontData* src)
    {
        Velvilia.WaveFrontAPI.WavefrontData _Mid_result = new Velvilia.WaveFrontAPI.WavefrontData();
        lzo(_Mid_result, src);
        return _Mid_result;
    }

    /// <summary>
    /// Here the managed side is a new empty List, and lzo receives it together with the native
    /// vector before it is returned.
    /// </summary>
    internal static unsafe List<Velvilia.WaveFrontAPI.PowerMap> ToManagedPowerMapList(PowerMapVector* src)
    {
        List<Velvilia.WaveFrontAPI.PowerMap> _Mid_result = new List<Velvilia.WaveFrontAPI.PowerMap>();
        lzo(_Mid_result, src);
        return _Mid_result;
    }

    internal static unsafe void ReleaseBackendProcessedFrame(ProcessedFrame* self)
    {
        mbq((ObjectHeader*)self);
    }

    /// <summary>
    /// Passes the buffer to mbg with the fixed arguments true and zero.
    /// </summary>
    internal static unsafe void ClearBuffer(BufferBase* self)
    {
        mbg(self, true, 0ul);
    }

    internal static unsafe void ReleaseSequence(ObjectHeader* self)
    {
        mbq(self);
    }

    /// <summary>
    /// Treats the first eight bytes of self as the base address of an array of 16-bit elements and
    /// returns the address of element _Pos. For example, base 0x1000 and _Pos 3 give 0x1000 + 3 * 2
    /// = 0x1006. _Pos must be inside the array, because nothing here checks it against a length.
    /// </summary>
    internal static unsafe ushort* GetElementPointer(ObjectHeader* self, ulong _Pos)
    {
        return (ushort*)((byte*)(*(long*)self) + (_Pos * 2ul));
    }

    /// <summary>
    /// Copies only the stored address, the first eight bytes, from self into target and returns
    /// target. CopyDataToImageSpace, CopyPointerCursor, CopyFrameCursor, CopyPowerMapList and
    /// CopyProcessedFrameCursor below do the same for their cursor types.
    /// </summary>
    internal static unsafe AoiIterator* CopyAoiCursor(ReleasableBuffer* self, AoiIterator* target)
    {
        *(long*)target = *(long*)self;
        return target;
    }

    internal static unsafe ImageSpaceIterator* CopyDataToImageSpace(DataCursor* self, ImageSpaceIterator* target)
    {
        *(long*)target = *(long*)self;
        return target;
    }

    internal static unsafe AddressCell* CopyPointerCursor(DoubleRange* self, AddressCell* target)
    {
        *(long*)target = *(long*)self;
        return target;
    }

    internal static unsafe CellHolder* CopyFrameCursor(FrameCursor* self, CellHolder* target)
    {
        *(long*)target = *(long*)self;
        return target;
    }

    internal static unsafe PowerMapIterator* CopyPowerMapList(PowerMapVector* self, PowerMapIterator* target)
    {
        *(long*)target = *(long*)self;
        return target;
    }

    internal static unsafe CellBox* CopyProcessedFrameCursor(ProcessedFrameCursor* self, CellBox* target)
    {
        *(long*)target = *(long*)self;
        return target;
    }

    /// <summary>
    /// Reads the stored address back as a pointer to double. AdvancePointer steps it by eight
    /// bytes, the size of one double.
    /// </summary>
    internal static unsafe double* GetPointerValue(AddressCell* self)
    {
        return (double*)(*(long*)self);
    }

    internal static unsafe AddressCell* AdvancePointer(AddressCell* self)
    {
        *(long*)self = *(long*)self + 8;
        return self;
    }

    internal static unsafe bool PointerNotEqual(AddressCell* self, AddressCell* _Right)
    {
        // Compares only the stored addresses, never the values they point at.
        return !(*(long*)self == *(long*)_Right);
    }

    internal static unsafe Velvilia.WavefrontBackend.Aoi* GetAoiValue(AoiIterator* self)
    {
        return (Velvilia.WavefrontBackend.Aoi*)(*(long*)self);
    }

    internal static unsafe AoiIterator* AdvanceAoi(AoiIterator* self)
    {
        *(long*)self = *(long*)self + 88L;
        return self;
    }

    internal static unsafe bool AoiNotEqual(AoiIterator* self, AoiIterator* _Right)
    {
        return !(*(long*)self == *(long*)_Right);
    }

    internal static unsafe Velvilia.WavefrontBackend.ImageSpace* GetImageSpaceValue(ImageSpaceIterator* self)
    {
        return (Velvilia.WavefrontBackend.ImageSpace*)(*(long*)self);
    }

    internal static unsafe ImageSpaceIterator* AdvanceImageSpace(ImageSpaceIterator* self)
    {
        *(long*)self = *(long*)self + 32L;
        return self;
    }

    internal static unsafe bool ImageSpaceNotEqual(ImageSpaceIterator* self, ImageSpaceIterator* _Right)
    {
        return !(*(long*)self == *(long*)_Right);
    }

    internal static unsafe Velvilia.WavefrontBackend.PowerMap* GetPowerMapValue(PowerMapIterator* self)
    {
        return (Velvilia.WavefrontBackend.PowerMap*)(*(long*)self);
    }

    internal static unsafe PowerMapIterator* AdvancePowerMap(PowerMapIterator* self)
    {
        *(long*)self = *(long*)self + 48L;
        return self;
    }

    internal static unsafe bool PowerMapNotEqual(PowerMapIterator* self, PowerMapIterator* _Right)
    {
        return !(*(long*)self == *(long*)_Right);
    }

    internal static unsafe Velvilia.WavefrontBackend.Frame* GetFrameValue(CellHolder* self)
    {
        return (Velvilia.WavefrontBackend.Frame*)(*(long*)self);
    }

    internal static unsafe CellHolder* AdvanceFrame(CellHolder* self)
    {
        *(long*)self = *(long*)self + 88L;
        return self;
    }

    internal static unsafe bool FrameNotEqual(CellHolder* self, CellHolder* _Right)
    {
        return !(*(long*)self == *(long*)_Right);
    }

    internal static unsafe Velvilia.WavefrontBackend.ProcessedFrame* GetProcessedFrameValue(CellBox* self)
    {
        return (Velvilia.WavefrontBackend.ProcessedFrame*)(*(long*)self);
    }

    internal static unsafe CellBox* AdvanceProcessedFrame(CellBox* self)
    {
        *(long*)self = *(long*)self + 112L;
        return self;
    }

    internal static unsafe bool ProcessedFrameNotEqual(CellBox* self, CellBox* _Right)
    {
        return !(*(long*)self == *(long*)_Right);
    }

    internal static unsafe ByteAllocator* GetSelfByteAllocator(ByteAllocator* self)
    {
        return self;
    }

    internal static unsafe ByteContainer* ReturnTargetContainer(TargetSource* self, ByteContainer* target)
    {
        return target;
    }

    internal static unsafe ByteContainer* PassThroughContainer(ByteContainer* self, ByteContainer* target)
    {
        return target;
    }

    internal static unsafe SequenceIterator* CopySequenceIterator(ObjectHeader* self, SequenceIterator* target)
    {
        *(long*)target = *(long*)self;
        return target;
    }

    internal static unsafe ShortAllocator* ReturnShortAllocator(ShortAllocator* self)
    {
        return self;
    }

    internal static unsafe ShortContainer* ReturnTargetShortContainer(ShortContainerSource* self, ShortContainer* target)
    {
        return target;
    }

    internal static unsafe ShortContainer* PassThroughShortContainer(ShortContainer* self, ShortContainer* target)
    {
        return target;
    }

    /// <summary>
    /// Forwards self, target, _Where and _Val to mdc with a fixed count argument of 1, then returns
    /// target.
    /// </summary>
    internal static unsafe ElementIterator* FillRange(FillContainer* self, ElementIterator* target, RangeBase _Where, bool* _Val)
    {
        mdc(self, target, _Where, 1ul, _Val);
        return target;
    }

    internal static unsafe AddressCell* BindPointer(AddressCell* self, double* _Parg, _Container_base0* _Pvector)
    {
        *(long*)self = (long)_Parg;
        return self;
    }

    internal static unsafe bool PointerEquals(AddressCell* self, AddressCell* _Right)
    {
        // The exact inverse of PointerNotEqual: true only when both cursors hold the same address.
        // AoiEquals, ImageSpaceEquals, PowerMapEquals, FrameEquals and ProcessedFrameEquals below
        // follow the same rule.
        return *(long*)self == *(long*)_Right;
    }

    internal static unsafe AoiIterator* BindAoi(AoiIterator* self, Velvilia.WavefrontBackend.Aoi* _Parg, _Container_base0* _Pvector)
    {
        *(long*)self = (long)_Parg;
        return self;
    }

    internal static unsafe bool AoiEquals(AoiIterator* self, AoiIterator* _Right)
    {
        return *(long*)self == *(long*)_Right;
    }

    internal static unsafe ImageSpaceIterator* BindImageSpace(ImageSpaceIterator* self, Velvilia.WavefrontBackend.ImageSpace* _Parg, _Container_base0* _Pvector)
    {
        *(long*)self = (long)_Parg;
        return self;
    }

    internal static unsafe bool ImageSpaceEquals(ImageSpaceIterator* self, ImageSpaceIterator* _Right)
    {
        return *(long*)self == *(long*)_Right;
    }

    internal static unsafe PowerMapIterator* BindPowerMap(PowerMapIterator* self, Velvilia.WavefrontBackend.PowerMap* _Parg, _Container_base0* _Pvector)
    {
        *(long*)self = (long)_Parg;
        return self;
    }

    internal static unsafe bool PowerMapEquals(PowerMapIterator* self, PowerMapIterator* _Right)
    {
        return *(long*)self == *(long*)_Right;
    }

    internal static unsafe CellHolder* BindFrame(CellHolder* self, Velvilia.WavefrontBackend.Frame* _Parg, _Container_base0* _Pvector)
    {
        *(long*)self = (long)_Parg;
        return self;
    }

    internal static unsafe bool FrameEquals(CellHolder* self, CellHolder* _Right)
    {
        return *(long*)self == *(long*)_Right;
    }

    internal static unsafe CellBox* BindProcessedFrame(CellBox* self, Velvilia.WavefrontBackend.ProcessedFrame* _Parg, _Container_base0* _Pvector)
    {
        *(long*)self = (long)_Parg;
        return self;
    }

    internal static unsafe bool ProcessedFrameEquals(CellBox* self, CellBox* _Right)
    {
        return *(long*)self == *(long*)_Right;
    }

    internal static unsafe ByteContainer* ReturnByteContainer(ByteContainer* self)
    {
        return self;
    }

    internal static unsafe ByteContainer* ReturnByteContainerWith(ByteContainer* self, ByteAllocator* _Right)
    {
        return self;
    }

    /// <summary>
    /// Releases _Ptr through the one-argument delete.
    /// </summary>
    internal static unsafe void ReleaseByteBlock(ByteContainer* self, sbyte* _Ptr, ulong _Count)
    {
        delete(_Ptr);
    }

    internal static unsafe ByteAllocator* ReturnByteAllocator(ByteAllocator* self, ByteAllocator* _Al)
    {
        return self;
    }

    /// <summary>
    /// Reports long.MaxValue as the largest sequence size.
    /// </summary>
    internal static unsafe ulong GetSequenceMaxSize(ObjectHeader* self)
    {
        return 9223372036854775807ul;
    }

    internal static unsafe void ClearShortRange(ObjectHeader* self, ushort* _First, ushort* _Last)
    {
    }

    internal static unsafe ShortContainer* ReturnShortContainer(ShortContainer* self)
    {
        return self;
    }

    internal static unsafe ShortContainer* ReturnShortContainerWith(ShortContainer* self, ShortAllocator* _Right)
    {
        return self;
    }

    internal static unsafe ushort* AllocateShortArray(ShortContainer* self, ulong _Count)
    {
        void* _Mid_result_larg = null;
        // A zero count skips both allocation and ResetState and returns the initial null, so null
        // here does not always mean failure.
        if (_Count != 0)
        {
            // This limit keeps the byte size from wrapping. The largest accepted count,
            // 9223372036854775807, times 2 is 18446744073709551614, which still fits in a ulong.
            // For example, a count of 10 requests 20 bytes. Larger counts skip AllocateMemory,
            // leave the pointer null and fall into the failure branch.
            if (_Count <= 9223372036854775807ul)
            {
                _Mid_result_larg = AllocateMemory(_Count * 2uL);
            }

            // An oversize count and a failed AllocateMemory both land here. ResetState runs and
            // null is returned, so callers must test for null rather than expect an exception.
            if (_Mid_result_larg == null)
            {
                ResetState();
                return null;
            }
        }

        return (ushort*)(_Mid_result_larg);
    }

    internal static unsafe void ReleaseShortArray(ShortContainer* self, ushort* _Ptr, ulong _Count)
    {
        delete(_Ptr);
    }

    internal static unsafe ShortAllocator* ReturnShortAllocatorWith(ShortAllocator* self, ShortAllocator* _Al)
    {
        return self;
    }

    /// <summary>
    /// Has an empty body, as do ResetAoi, ResetImageSpace, ResetPowerMap, ResetFrame and
    /// ResetProcessedFrame below. The cursors passed in keep their addresses.
    /// </summary>
    internal static unsafe void ResetPointer(AddressCell* self, AddressCell* other)
    {
    }

    internal static unsafe void ResetAoi(AoiIterator* self, AoiIterator* other)
    {
    }

    internal static unsafe void ResetImageSpace(ImageSpaceIterator* self, ImageSpaceIterator* other)
    {
    }

    internal static unsafe void ResetPowerMap(PowerMapIterator* self, PowerMapIterator* other)
    {
    }

    internal static unsafe void ResetFrame(CellHolder* self, CellHolder* other)
    {
    }

    internal static unsafe void ResetProcessedFrame(CellBox* self, CellBox* other)
    {
    }

    internal static unsafe SequenceIterator* BindSequenceIterator(SequenceIterator* self, ushort* _Parg, _Container_base0* _Pvector)
    {
        *(long*)self = (long)_Parg;
        return self;
    }

    internal static unsafe ElementIterator* OffsetElementIterator(ElementIterator* self, long _Off)
    {
        // Reinterprets self as a RangeBase, passes the signed offset to mdx, and returns self for
        // chaining.
        mdx((RangeBase*)self, _Off);
        return self;
    }

    internal static unsafe ulong GetBufferMaxSize(BufferBase* self)
    {
        // Reports one less than ulong.MaxValue as the buffer's largest size.
        return 18446744073709551614ul;
    }

    internal static unsafe ByteAllocator* ReturnOtherByteAllocator(ByteAllocator* self, ByteAllocator* target)
    {
        return target;
    }

    [SpecialName]
    internal static unsafe ByteAllocator* AssignByteAllocator(ByteAllocator* self, ByteAllocator* other)
    {
        return self;
    }

    internal static unsafe void ReleaseByteAllocation(ByteAllocator* self, sbyte* _Ptr, ulong count)
    {
        delete(_Ptr);
    }

    [SpecialName]
    internal static unsafe CharAllocator* AssignAllocatorBase(CharAllocator* self, CharAllocator* other)
    {
        return self;
    }

    internal static unsafe ShortAllocator* ReturnOtherShortAllocator(ShortAllocator* self, ShortAllocator* target)
    {
        return target;
    }

    [SpecialName]
    internal static unsafe ShortAllocator* AssignShortAllocator(ShortAllocator* self, ShortAllocator* other)
    {
        return self;
    }

    internal static unsafe void ReleaseShortAllocation(ShortAllocator* self, ushort* _Ptr, ulong count)
    {
        delete(_Ptr);
    }

    internal static unsafe ushort* AllocateShortAllocation(ShortAllocator* self, ulong _Count)
    {
        // Follows the same rules as AllocateShortArray. A zero count gives null without
        // ResetState. A count above long.MaxValue, or a failed AllocateMemory, gives null after
        // ResetState.
        void* _Mid_result_larg = null;
        if (_Count != 0)
        {
            if (_Count <= 9223372036854775807ul)
            {
                _Mid_result_larg = AllocateMemory(_Count * 2uL);
            }

            if (_Mid_result_larg == null)
            {
                ResetState();
                return null;
            }
        }

        return (ushort*)(_Mid_result_larg);
    }

    internal static unsafe ulong GetShortContainerMaxSize(ShortContainer* self)
    {
        return 9223372036854775807ul;
    }

    internal static unsafe sbyte* AllocateByteContainer(ByteContainer* self, ulong _Count)
    {
        void* _Mid_result_larg = null;
        // Byte counts equal byte sizes, so no overflow guard is needed before AllocateMemory. A
        // zero count still returns null without calling it.
        if (_Count != 0)
        {
            _Mid_result_larg = AllocateMemory(_Count);
            if (_Mid_result_larg == null)
            {
                ResetState();
                return null;
            }
        }

        return (sbyte*)(_Mid_result_larg);
    }

    internal static unsafe ulong GetByteContainerMaxSize(ByteContainer* self)
    {
        return 18446744073709551615ul;
    }

    internal static unsafe ulong GetShortAllocatorMaxSize(ShortAllocator* _Al)
    {
        return 9223372036854775807ul;
    }

    internal static unsafe ulong GetFillContainerMaxSize(FillContainer* self)
    {
        return 18446744073709551615ul;
    }

    /// <summary>
    /// Rounds a bit count up to whole 32-bit words by adding 31 and then dividing by 32 through the
    /// shift. Examples: 0 gives 0, 32 gives 63 &gt;&gt; 5 = 1, and 33 gives 64 &gt;&gt; 5 = 2.
    /// </summary>
    internal static ulong ComputeBitWordCount(ulong _Count)
    {
        return (_Count + 31ul) >> 5;
    }

    internal static unsafe sbyte* AllocateByteAllocation(ByteAllocator* self, ulong _Count)
    {
        void* _Mid_result_larg = null;
        // Same shape as AllocateByteContainer: zero gives null with no allocation, and a failed
        // allocation gives null after ResetState.
        if (_Count != 0)
        {
            _Mid_result_larg = AllocateMemory(_Count);
            if (_Mid_result_larg == null)
            {
                ResetState();
                return null;
            }
        }

        return (sbyte*)(_Mid_result_larg);
    }

    internal static unsafe ulong GetByteAllocatorMaxSize(ByteAllocator* _Al)
    {
        return 18446744073709551615ul;
    }

    internal static unsafe ulong GetShortAllocatorMaxCount(ShortAllocator* self)
    {
        return 9223372036854775807ul;
    }

    /// <summary>
    /// 4611686018427387903 is the largest count of 4-byte elements whose byte size still fits in a
    /// ulong: times 4 it is 18446744073709551612.
    /// </summary>
    internal static unsafe ulong GetUintContainerMaxSize(UintContainer* self)
    {
        return 4611686018427387903ul;
    }

    internal static unsafe void ResetRangeBase(RangeBase* self, RangeBase* other)
    {
    }

    internal static unsafe ulong GetByteAllocatorMaxValue(ByteAllocator* self)
    {
        return 18446744073709551615ul;
    }

    internal static unsafe void ClearUintRange(UintContainer* self, uint* _First, uint* _Last)
    {
    }

    internal static unsafe UintAllocator* ReturnUintAllocator(UintSource* self, UintAllocator* target)
    {
        return target;
    }

    internal static unsafe void ReleaseUintArray(UintAllocator* self, uint* _Ptr, ulong _Count)
    {
        delete(_Ptr);
    }

    internal static unsafe ulong GetUintAllocatorMaxSize(UintAllocator* self)
    {
        return 4611686018427387903ul;
    }

    internal static unsafe UintAllocator* ReturnSelfUintAllocator(UintAllocator* self)
    {
        return self;
    }

    internal static unsafe uint* AllocateUintArray(UintAllocator* self, ulong _Count)
    {
        // Follows the same null rules as the 16-bit allocators, but with a 4-byte element and the
        // 4611686018427387903 limit. For example, 6 elements request 24 bytes.
        void* _Mid_result_larg = null;
        if (_Count != 0)
        {
            if (_Count <= 4611686018427387903ul)
            {
                _Mid_result_larg = AllocateMemory(_Count * 4uL);
            }

            if (_Mid_result_larg == null)
            {
                ResetState();
                return null;
            }
        }

        return (uint*)(_Mid_result_larg);
    }

    internal static unsafe void ReleaseUintAllocatorArray(UintAllocatorAlt* self, uint* _Ptr, ulong count)
    {
        delete(_Ptr);
    }

    internal static unsafe ulong GetUintAllocatorAltMaxSize(UintAllocatorAlt* _Al)
    {
        return 4611686018427387903ul;
    }

    internal static unsafe UintAllocatorAlt* ReturnSelfUintAllocatorAlt(UintAllocatorAlt* self)
    {
        return self;
    }

    internal static unsafe uint* AllocateUintAllocatorArray(UintAllocatorAlt* self, ulong _Count)
    {
        // Matches AllocateUintArray step for step, including the 4-byte sizing and the limit check
        // that comes before the multiply.
        void* _Mid_result_larg = null;
        if (_Count != 0)
        {
            if (_Count <= 4611686018427387903ul)
            {
                _Mid_result_larg = AllocateMemory(_Count * 4uL);
            }

            if (_Mid_result_larg == null)
            {
                ResetState();
                return null;
            }
        }

        return (uint*)(_Mid_result_larg);
    }

    internal static unsafe ulong GetUintAllocatorAltMaxCount(UintAllocatorAlt* self)
    {
        return 4611686018427387903ul;
    }

    /// <summary>
    /// Builds the result exactly as ToManagedCameraConfiguration does: a new managed object is
    /// passed with data to lzo and then returned. Each Convert method that follows repeats this for
    /// its own type.
    /// </summary>
    internal static unsafe Velvilia.WaveFrontAPI.CameraConfiguration ConvertCameraConfiguration(CameraConfiguration* data)
    {
        Velvilia.WaveFrontAPI.CameraConfiguration _Mid_result = new Velvilia.WaveFrontAPI.CameraConfiguration();
        lzo(_Mid_result, data);
        return _Mid_result;
    }

    internal static unsafe Velvilia.WaveFrontAPI.CameraProperties ConvertCameraProperties(CameraProperties* data)
    {
        Velvilia.WaveFrontAPI.CameraProperties _Mid_result = new Velvilia.WaveFrontAPI.CameraProperties();
        lzo(_Mid_result, data);
        return _Mid_result;
    }

    internal static unsafe Velvilia.WaveFrontAPI.WavefrontSensor ConvertWavefrontSensor(WavefrontSensor* data)
    {
        Velvilia.WaveFrontAPI.WavefrontSensor _Mid_result = new Velvilia.WaveFrontAPI.WavefrontSensor();
        lzo(_Mid_result, data);
        return _Mid_result;
    }

    internal static unsafe Velvilia.WaveFrontAPI.ReferenceCreationStepResult ConvertReferenceCreationStepResult(ReferenceCreationStepResult* data)
    {
        Velvilia.WaveFrontAPI.ReferenceCreationStepResult _Mid_result = new Velvilia.WaveFrontAPI.ReferenceCreationStepResult();
        lzo(_Mid_result, data);
        return _Mid_result;
    }

    internal static unsafe Velvilia.WaveFrontAPI.Frame ConvertFrame(Frame* data)
    {
        Velvilia.WaveFrontAPI.Frame _Mid_result = new Velvilia.WaveFrontAPI.Frame();
        lzo(_Mid_result, data);
        return _Mid_result;
    }

    internal static unsafe Velvilia.WaveFrontAPI.ReferenceInfo ConvertReferenceInfo(ReferenceInfo* data)
    {
        Velvilia.WaveFrontAPI.ReferenceInfo _Mid_result = new Velvilia.WaveFrontAPI.ReferenceInfo();
        lzo(_Mid_result, data);
        return _Mid_result;
    }

    internal static unsafe Velvilia.WaveFrontAPI.Reference ConvertReference(Reference* data)
    {
        Velvilia.WaveFrontAPI.Reference _Mid_result = new Velvilia.WaveFrontAPI.Reference();
        lzo(_Mid_result, data);
        return _Mid_result;
    }

    internal static unsafe Velvilia.WaveFrontAPI.WavefrontData ConvertWavefrontData(WavefrontData* data)
    {
        Velvilia.WaveFrontAPI.WavefrontData _Mid_result = new Velvilia.WaveFrontAPI.WavefrontData();
        lzo(_Mid_result, data);
        return _Mid_result;
    }

    internal static unsafe List<Velvilia.WaveFrontAPI.PowerMap> ConvertPowerMapList(PowerMapVector* data)
    {
        List<Velvilia.WaveFrontAPI.PowerMap> _Mid_result = new List<Velvilia.WaveFrontAPI.PowerMap>();
        lzo(_Mid_result, data);
        return _Mid_result;
    }

    internal static unsafe Velvilia.WaveFrontAPI.ModalCircle ConvertModalCircle(ModalCircle* data)
    {
        Velvilia.WaveFrontAPI.ModalCircle _Mid_result = new Velvilia.WaveFrontAPI.ModalCircle();
        lzo(_Mid_result, data);
        return _Mid_result;
    }

    internal static unsafe Velvilia.WaveFrontAPI.SecondMoment ConvertSecondMoment(SecondMoment* data)
    {
        Velvilia.WaveFrontAPI.SecondMoment _Mid_result = new Velvilia.WaveFrontAPI.SecondMoment();
        lzo(_Mid_result, data);
        return _Mid_result;
    }

    /// <summary>
    /// The native Aoi maps to the managed type spelled AOI.
    /// </summary>
    internal static unsafe Velvilia.WaveFrontAPI.AOI ConvertAoi(Aoi* data)
    {
        Velvilia.WaveFrontAPI.AOI _Mid_result = new Velvilia.WaveFrontAPI.AOI();
        lzo(_Mid_result, data);
        return _Mid_result;
    }

    internal static unsafe Velvilia.WaveFrontAPI.ImageSpace ConvertImageSpace(ImageSpace* data)
    {
        Velvilia.WaveFrontAPI.ImageSpace _Mid_result = new Velvilia.WaveFrontAPI.ImageSpace();
        lzo(_Mid_result, data);
        return _Mid_result;
    }

    internal static unsafe Velvilia.WaveFrontAPI.PowerMap ConvertPowerMap(PowerMap* data)
    {
        Velvilia.WaveFrontAPI.PowerMap _Mid_result = new Velvilia.WaveFrontAPI.PowerMap();
        lzo(_Mid_result, data);
        return _Mid_result;
    }

    internal static unsafe Velvilia.WaveFrontAPI.ProcessedFrame ConvertProcessedFrame(ProcessedFrame* data)
    {
        Velvilia.WaveFrontAPI.ProcessedFrame _Mid_result = new Velvilia.WaveFrontAPI.ProcessedFrame();
        lzo(_Mid_result, data);
        return _Mid_result;
    }

    internal static unsafe Velvilia.WaveFrontAPI.ModalInfo ConvertModalInfo(ModalInfo* data)
    {
        Velvilia.WaveFrontAPI.ModalInfo _Mid_result = new Velvilia.WaveFrontAPI.ModalInfo();
        lzo(_Mid_result, data);
        return _Mid_result;
    }

    internal static unsafe Velvilia.WaveFrontAPI.ZonalInfo ConvertZonalInfo(ZonalInfo* data)
    {
        Velvilia.WaveFrontAPI.ZonalInfo _Mid_result = new Velvilia.WaveFrontAPI.ZonalInfo();
        lzo(_Mid_result, data);
        return _Mid_result;
    }

    internal static unsafe void CopyBytePointerChecked(ByteContainer* self, sbyte** _Ptr, sbyte** _Srcptr)
    {
        sbyte** _Ptr_res = _Ptr;
        bool _Ptr_cons = false;
        try
        {
            // A null slot is skipped silently. Otherwise the pointer value read from _Srcptr is
            // written into the slot at _Ptr.
            if (_Ptr != default(sbyte**))
            {
                *(long*)_Ptr = (long)(*_Srcptr);
            }

            // The flag becomes true only after the write completes, so the finally block reaches
            // the cleanup only if the write throws.
            _Ptr_cons = true;
        }
        finally
        {
            if (!_Ptr_cons)
            {
                // This is the two-pointer delete defined above, whose body is empty.
                // CopyBytePointerWithAllocator and CopyBytePointerWithCleanup below repeat this
                // whole sequence unchanged.
                delete(_Ptr_res, _Ptr);
            }
        }
    }

    internal static unsafe void DestroyBytePointer(ByteContainer* self, sbyte** _Ptr)
    {
    }

    internal static unsafe sbyte* ReturnBytePointerValue(sbyte* _Val)
    {
        return _Val;
    }

    internal static unsafe void DestroyShortRange(ushort* _First, ushort* _Last, ShortContainer* _Al)
    {
    }

    internal static unsafe void FillElementRange(ElementIterator _First, ElementIterator _Last, bool* _Val)
    {
        // Copies _Last into a local and then passes both bounds and _Val to mhi.
        ElementIterator _Last_m = _Last;
        mhi(_First, _Last_m, _Val);
    }

    /// <summary>
    /// Follows the same limits and null results as AllocateShortArray: a zero count returns null,
    /// and an oversize count or allocation failure returns null after ResetState.
    /// </summary>
    internal static unsafe ushort* AllocateShortRange(ulong _Count, ushort* hint)
    {
        void* _Larg = null;
        if (_Count != 0)
        {
            if (_Count <= 9223372036854775807ul)
            {
                _Larg = AllocateMemory(_Count * 2uL);
            }

            if (_Larg == null)
            {
                ResetState();
                return null;
            }
        }

        return (ushort*)(_Larg);
    }

    internal static unsafe uint* ReturnUintPointerValue(uint* _Val)
    {
        return _Val;
    }

    internal static unsafe uint* ReturnUintAddress(uint* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// The byte variant has no size guard. A zero count returns null, and a failed AllocateMemory
    /// returns null after ResetState.
    /// </summary>
    internal static unsafe sbyte* AllocateByteRange(ulong _Count, sbyte* hint)
    {
        void* _Larg = null;
        if (_Count != 0)
        {
            _Larg = AllocateMemory(_Count);
            if (_Larg == null)
            {
                ResetState();
                return null;
            }
        }

        return (sbyte*)(_Larg);
    }

    internal static unsafe void DestroyUintRange(uint* _First, uint* _Last, UintAllocator* _Al)
    {
    }

    /// <summary>
    /// The 4-byte variant: counts above 4611686018427387903 fail the same way a failed allocation
    /// does.
    /// </summary>
    internal static unsafe uint* AllocateUintRange(ulong _Count, uint* hint)
    {
        void* _Larg = null;
        if (_Count != 0)
        {
            if (_Count <= 4611686018427387903ul)
            {
                _Larg = AllocateMemory(_Count * 4uL);
            }

            if (_Larg == null)
            {
                ResetState();
                return null;
            }
        }

        return (uint*)(_Larg);
    }

    internal static unsafe sbyte** ReturnBytePointerReference(sbyte** _Arg)
    {
        return _Arg;
    }

    internal static unsafe void CopyBytePointerWithAllocator(ByteAllocator* _Al, sbyte** _Ptr, sbyte** _Srcptr)
    {
        sbyte** _Ptr_res = _Ptr;
        bool _Ptr_cons = false;
        try
        {
            if (_Ptr != default(sbyte**))
            {
                *(long*)_Ptr = (long)(*_Srcptr);
            }

            _Ptr_cons = true;
        }
        finally
        {
            if (!_Ptr_cons)
            {
                delete(_Ptr_res, _Ptr);
            }
        }
    }

    internal static unsafe void DestroyBytePointerWithAllocator(ByteAllocator* _Al, sbyte** _Ptr)
    {
    }

    /// <summary>
    /// Returns a tag value and never reads first or last.
    /// </summary>
    internal static unsafe _Scalar_ptr_iterator_tag GetScalarShortTag(ushort* first, ushort* last)
    {
        _Scalar_ptr_iterator_tag _Mid_temp;
        return _Mid_temp;
    }

    internal static unsafe void DestroyShortRangeTagged(ushort* _First, ushort* _Last, ShortContainer* _Al, _Scalar_ptr_iterator_tag tag)
    {
    }

    internal static unsafe ElementIterator* CopyElementRange(ElementIterator* self, ElementIterator _First, ElementIterator _Last, ElementIterator _Dest)
    {
        _Nonscalar_ptr_iterator_tag _Dest_cat, _Source_cat;
        _Source_cat = _Dest_cat;
        // Passes self, the source range and _Dest to mhj together with a nonscalar iterator tag,
        // then returns self.
        mhj(self, _First, _Last, _Dest, _Source_cat);
        return self;
    }

    /// <summary>
    /// Returns null for every input pointer.
    /// </summary>
    internal static unsafe uint* ReturnNullUintPointer(uint* pointer)
    {
        return null;
    }

    internal static unsafe _Scalar_ptr_iterator_tag GetScalarUintTag(uint* first, uint* last)
    {
        _Scalar_ptr_iterator_tag _Mid_temp;
        return _Mid_temp;
    }

    internal static unsafe void DestroyUintRangeTagged(uint* _First, uint* _Last, UintAllocator* _Al, _Scalar_ptr_iterator_tag tag)
    {
    }

    internal static unsafe uint* GetUintHolderValue(UintHolder* self)
    {
        // Reads the holder's first eight bytes as a pointer to uint.
        return (uint*)(*(long*)self);
    }

    internal static unsafe ushort* ReturnUshortPointer(ushort* _Src)
    {
        return _Src;
    }

    internal static unsafe ushort** AssignUshortPointer(ushort** _Dest, ushort* _Src)
    {
        *(long*)_Dest = (long)_Src;
        return _Dest;
    }

    internal static unsafe void CopyBytePointerWithCleanup(ByteAllocator* self, sbyte** _Ptr, sbyte** _Srcptr)
    {
        sbyte** _Ptr_res = _Ptr;
        bool _Ptr_cons = false;
        try
        {
            if (_Ptr != default(sbyte**))
            {
                *(long*)_Ptr = (long)(*_Srcptr);
            }

            _Ptr_cons = true;
        }
        finally
        {
            if (!_Ptr_cons)
            {
                delete(_Ptr_res, _Ptr);
            }
        }
    }

    internal static unsafe void ReleaseBytePointer(ByteAllocator* self, sbyte** _Ptr)
    {
    }

    internal static unsafe _Nonscalar_ptr_iterator_tag GetNonscalarIteratorTag(ElementIterator* first, ElementIterator* last)
    {
        _Nonscalar_ptr_iterator_tag _Mid_temp;
        return _Mid_temp;
    }

    internal static unsafe uint* ReturnUintSource(uint* _Src)
    {
        return _Src;
    }

    internal static unsafe uint** AssignUintPointer(uint** _Dest, uint* _Src)
    {
        *(long*)_Dest = (long)_Src;
        return _Dest;
    }

    internal static unsafe ushort* GetSequenceIteratorValue(SequenceIterator* self)
    {
        // Reads back the address stored by BindSequenceIterator or CopySequenceIterator as a
        // ushort pointer.
        return (ushort*)(*(long*)self);
    }

    internal static unsafe _Scalar_ptr_iterator_tag GetScalarShortIteratorTag(ushort* first, ushort* last)
    {
        _Scalar_ptr_iterator_tag _Mid_temp;
        return _Mid_temp;
    }
}
