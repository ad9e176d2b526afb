/*
 * Holds Boost deserialization glue and native C++ module startup and shutdown helpers for a
 * mixed-mode module. Loader callbacks take an untyped archive and object, cast them to
 * binary_iarchive and a concrete type (ProcessedFrame, Aoi, ImageSpace, Centroid, SecondMoment,
 * DeviationAngle) and forward to psg, pmp, ted or tcl. The Load helpers instead pass a loader
 * singleton from a Get…LoaderInstance call to LoadObjectWithSerializer, and the Init…Cache methods
 * store those singletons in static fields. Name and factory queries here return null, and version
 * queries write a fixed number. The startup part reads __native_dllmain_reason and several flags,
 * and on appdomain unload runs the exit callbacks at most once per domain, using Interlocked to
 * guard the count of live domains.
 */
using System;
using System.Diagnostics;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using Support;
using boost;
using boost.archive;
using boost.archive.detail;
using boost.mpl;
using boost.serialization;
using boost.serialization.detail;
using boost.serialization.stl;
using Velvilia.WavefrontBackend;
using std;

internal partial class Module1
{
	/// <summary>
	/// The archive is taken to be a binary_iarchive and x to be a ProcessedFrame; the serializer
	/// argument plays no part in the load.
	/// </summary>
	internal unsafe static void LoadFrameArchive(agp* serializer, basic_iarchive* ar, void* x, uint file_version)
	{
		psg((binary_iarchive*)ar, (ProcessedFrame*)x, file_version);
	}

	internal unsafe static void DeleteAoi(Aoi* t)
	{
		delete(t);
	}

	/// <summary>
	/// A null pointer is ignored. Otherwise mbq runs on the object's header before delete, so it
	/// still sees live memory.
	/// </summary>
	internal unsafe static void DeleteProcessedFrame(ProcessedFrame* t)
	{
		if (t != null)
		{
			mbq((ObjectHeader*)t);
			delete(t);
		}
	}

	/// <summary>
	/// These five Aoi factories return null for any name, so a lookup through them never yields an
	/// object.
	/// </summary>
	internal unsafe static Aoi* CreateAoiByName(sbyte* name)
	{
		return null;
	}

	internal unsafe static Aoi* CreateAoiByKey(sbyte* name)
	{
		return null;
	}

	internal unsafe static Aoi* CreateAoiByIndex(sbyte* name)
	{
		return null;
	}

	internal unsafe static Aoi* CreateAoiFromBuffer(sbyte* name)
	{
		return null;
	}

	internal unsafe static Aoi* CreateAoiFromStream(sbyte* name)
	{
		return null;
	}

	/// <summary>
	/// Like the Aoi factories, these five return null whatever name is passed.
	/// </summary>
	internal unsafe static ProcessedFrame* CreateProcessedFrameByName(sbyte* name)
	{
		return null;
	}

	internal unsafe static ProcessedFrame* CreateProcessedFrameByKey(sbyte* name)
	{
		return null;
	}

	internal unsafe static ProcessedFrame* CreateProcessedFrameByIndex(sbyte* name)
	{
		return null;
	}

	internal unsafe static ProcessedFrame* CreateProcessedFrameFromBuffer(sbyte* name)
	{
		return null;
	}

	internal unsafe static ProcessedFrame* CreateProcessedFrameFromStream(sbyte* name)
	{
		return null;
	}

	internal unsafe static sbyte* GetAoiNameA()
	{
		return null;
	}

	internal unsafe static sbyte* GetAoiNameB()
	{
		return null;
	}

	/// <summary>
	/// Returns whatever taz produces; InitArchiveStateCache stores the same kind of result in dit.
	/// </summary>
	internal unsafe static aha* CreateArchiveState()
	{
		return taz();
	}

	/// <summary>
	/// Only address is used, reinterpreted as jo and handed to tby; DestroySerializerHandle
	/// releases its pointer the same way.
	/// </summary>
	internal unsafe static void DestroyArchiveState(aha* serializer, void* address)
	{
		tby((jo*)address);
	}

	/// <summary>
	/// Always reports false. U1 marshals the bool as a single byte for native callers.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ArchiveStateIsEmpty(aha* serializer)
	{
		return false;
	}

	/// <summary>
	/// Writes 0 into the leading int of the caller's version_type and returns the same pointer, so
	/// the call can be used inline; a version of 3 held there beforehand reads as 0 afterwards.
	/// </summary>
	internal unsafe static version_type* GetArchiveVersion(aha* serializer, version_type* version)
	{
		*(int*)version = 0;
		return version;
	}

	/// <summary>
	/// Always reports false, so a caller checking readiness never sees this state as ready.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ArchiveStateIsReady(aha* serializer)
	{
		return false;
	}

	internal unsafe static sbyte* GetArchiveNameA()
	{
		return null;
	}

	internal unsafe static sbyte* GetArchiveNameB()
	{
		return null;
	}

	/// <summary>
	/// Has an empty body; calling it changes no state.
	/// </summary>
	internal unsafe static void ResetArchiveState(aha* serializer)
	{
	}

	/// <summary>
	/// Returns tbi's result; DestroySerializerHandle is the matching release.
	/// </summary>
	internal unsafe static ahf* CreateSerializerHandle()
	{
		return tbi();
	}

	internal unsafe static void DestroySerializerHandle(ahf* serializer, void* p)
	{
		tby((jo*)p);
	}

	internal unsafe static void ResetSerializerHandle(ahf* serializer)
	{
	}

	/// <summary>
	/// Returns its argument unchanged, and ReleaseSerializerEntry has an empty body, so an entry is
	/// neither copied nor freed here.
	/// </summary>
	internal unsafe static ahe* PassThroughSerializer(ahe* entry)
	{
		return entry;
	}

	internal unsafe static void ReleaseSerializerEntry(ahe* entry)
	{
	}

	internal unsafe static sbyte* GetSerializerName(ahf* serializer)
	{
		return null;
	}

	/// <summary>
	/// Each call replaces dit with a new taz result.
	/// </summary>
	internal unsafe static void InitArchiveStateCache()
	{
		dit = taz();
	}

	/// <summary>
	/// The version number is not forwarded: ted receives only the archive and the object as jo.
	/// </summary>
	internal unsafe static void LoadArchiveState(aha* serializer, basic_iarchive* ar, void* x, uint file_version)
	{
		ted((binary_iarchive*)ar, (jo*)x);
	}

	/// <summary>
	/// A fresh jd is built on every call and passed to tcl as its fourth argument; LoadStateDataAlt
	/// and LoadStateRecursive have the same body.
	/// </summary>
	internal unsafe static void LoadStateData(binary_iarchive* ar, DoubleRange* t, uint file_version)
	{
		jd _S_Cnst = new jd();
		tcl(ar, t, file_version, _S_Cnst);
	}

	internal unsafe static void LoadAoiData(binary_iarchive* ar, Aoi* t, uint file_version)
	{
		pmp(ar, t, file_version);
	}

	internal unsafe static void LoadProcessedFrameData(binary_iarchive* ar, ProcessedFrame* t, uint file_version)
	{
		psg(ar, t, file_version);
	}

	/// <summary>
	/// All five jo factories return null for any name.
	/// </summary>
	internal unsafe static jo* CreateStdObjectA(sbyte* name)
	{
		return null;
	}

	internal unsafe static jo* CreateStdObjectB(sbyte* name)
	{
		return null;
	}

	internal unsafe static jo* CreateStdObjectC(sbyte* name)
	{
		return null;
	}

	internal unsafe static jo* CreateStdObjectD(sbyte* name)
	{
		return null;
	}

	internal unsafe static jo* CreateStdObjectE(sbyte* name)
	{
		return null;
	}

	internal unsafe static sbyte* GetStdNameA()
	{
		return null;
	}

	internal unsafe static void LoadStateDataAlt(binary_iarchive* ar, DoubleRange* t, uint file_version)
	{
		jd _S_Cnst = new jd();
		tcl(ar, t, file_version, _S_Cnst);
	}

	internal unsafe static sbyte* GetStdNameB()
	{
		return null;
	}

	/// <summary>
	/// Drops file_version; this and the other LoadStdObject variants all reduce to ted(ar, t).
	/// </summary>
	internal unsafe static void LoadStdObject(binary_iarchive* ar, jo* t, uint file_version)
	{
		ted(ar, t);
	}

	/// <summary>
	/// Same forwarding as LoadProcessedFrameData and LoadFrameArchive, but without a cast since the
	/// pointers are already typed.
	/// </summary>
	internal unsafe static void LoadFrameData(binary_iarchive* ar, ProcessedFrame* t, uint file_version)
	{
		psg(ar, t, file_version);
	}

	internal unsafe static void LoadStateRecursive(binary_iarchive* ar, DoubleRange* t, uint file_version)
	{
		jd _S_Cnst = new jd();
		tcl(ar, t, file_version, _S_Cnst);
	}

	internal unsafe static void LoadStdObjectAlt(binary_iarchive* ar, jo* t, uint file_version)
	{
		ted(ar, t);
	}

	internal unsafe static void LoadFrameDataAlt(binary_iarchive* ar, ProcessedFrame* t, uint file_version)
	{
		psg(ar, t, file_version);
	}

	internal unsafe static void LoadFrameDataSecond(binary_iarchive* ar, ProcessedFrame* t, uint file_version)
	{
		psg(ar, t, file_version);
	}

	internal unsafe static void LoadStdObjectSecond(binary_iarchive* ar, jo* t, uint file_version)
	{
		ted(ar, t);
	}

	internal unsafe static void LoadStdObjectThird(binary_iarchive* ar, jo* t, uint file_version)
	{
		ted(ar, t);
	}

	/// <summary>
	/// Passes a fixed 0 to tex whatever version holds; LoadVersionedBaseAlt forwards the caller's
	/// version instead. With version 2, tex receives 0 here but 2 there.
	/// </summary>
	internal unsafe static void LoadVersionedBase(ArchiveSource* archive, acw* t, int version)
	{
		tex((ju*)archive, t, 0);
	}

	/// <summary>
	/// These three return the pointer they are given unchanged.
	/// </summary>
	internal unsafe static Centroid** PassThroughCentroidPtr(Centroid** _Arg)
	{
		return _Arg;
	}

	internal unsafe static SecondMoment** PassThroughSecondMomentPtr(SecondMoment** _Arg)
	{
		return _Arg;
	}

	internal unsafe static DeviationAngle** PassThroughDeviationPtr(DeviationAngle** _Arg)
	{
		return _Arg;
	}

	internal unsafe static void LoadStdObjectFourth(binary_iarchive* ar, jo* t, uint file_version)
	{
		ted(ar, t);
	}

	internal unsafe static void LoadVersionedBaseAlt(ArchiveEntry* archive, acw* t, int version)
	{
		tex((ju*)archive, t, version);
	}

	/// <summary>
	/// Zeroes only the first 8 bytes of the iterator state and returns the same pointer; any later
	/// fields keep their values.
	/// </summary>
	internal unsafe static IteratorState* ZeroLongPointer(IteratorState* iterator)
	{
		*(long*)iterator = 0L;
		return iterator;
	}

	/// <summary>
	/// Reads nothing; the container is left as it was, whatever count is.
	/// </summary>
	internal unsafe static void NoOpStlLoad(ahs* loader, jo* container, ulong count)
	{
	}

	/// <summary>
	/// Reinterprets the container as AllocatorNodes and lets tfa write the outcome into result,
	/// with eih as its last argument; the returned pointer is result itself, not a new object.
	/// </summary>
	internal unsafe static IteratorState* InsertStdRange(jo* container, IteratorState* result, IteratorState _Where, uint* _Val)
	{
		IteratorState position = _Where;
		tfa((AllocatorNodes*)container, result, position, _Val, eih);
		return result;
	}

	internal unsafe static IteratorBase* ZeroLongPointerAlt(IteratorBase* iterator)
	{
		*(long*)iterator = 0L;
		return iterator;
	}

	/// <summary>
	/// Returns detail untouched without reading from the archive or checking the version.
	/// </summary>
	internal unsafe static ahu* LoadSerializerDetail(ahu* detail, binary_iarchive* ar, uint version)
	{
		return detail;
	}

	internal unsafe static void ResetSerializerDetail(ahu* detail)
	{
	}

	/// <summary>
	/// Treats the start of the storage as a uint, so the value read is the storage's first four
	/// bytes.
	/// </summary>
	internal unsafe static uint* GetSerializerDetailUint(ahv* storage)
	{
		return (uint*)storage;
	}

	internal unsafe static ahv* PassThroughSerializerDetail(ahv* storage)
	{
		return storage;
	}

	internal unsafe static void ReleaseSerializerDetail(ahv* storage)
	{
	}

	/// <summary>
	/// Same as InsertStdRange, but the caller supplies the node structure directly and _Where is
	/// passed without a local copy.
	/// </summary>
	internal unsafe static IteratorState* InsertStdRangeAlt(AllocatorNodes* nodes, IteratorState* result, IteratorState _Where, uint* _Val)
	{
		tfa(nodes, result, _Where, _Val, eih);
		return result;
	}

	internal unsafe static uint* GetSerializerDetailUintAlt(ahv* storage)
	{
		return (uint*)storage;
	}

	internal unsafe static ahw* PassThroughAhw(ahw* holder)
	{
		return holder;
	}

	internal unsafe static void ReleaseAhw(ahw* holder)
	{
	}

	/// <summary>
	/// Gives back the holder's own address, typed as void*.
	/// </summary>
	internal unsafe static void* GetAhwAddress(ahw* holder)
	{
		return holder;
	}

	internal unsafe static void* GetAlignedStorageAddress(boost.detail.aligned_storage.ahx* storage)
	{
		return storage;
	}

	/// <summary>
	/// Leaves *t as it was, so a uint routed through here keeps whatever value it held before the
	/// load.
	/// </summary>
	internal unsafe static void LoadUintNoOp(binary_iarchive* ar, uint* t, uint file_version)
	{
	}

	internal unsafe static void NoOpStdNil(AllocatorNodes* nodes, _Nil nil)
	{
	}

	internal unsafe static void NoOpLoadUint(binary_iarchive* ar, uint* t, uint file_version)
	{
	}

	internal unsafe static uint* PassThroughUintPtr(uint* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// The ResetSlot methods all have empty bodies, so calling them in any order has no effect.
	/// </summary>
	internal static void ResetSlotA()
	{
	}

	internal static void ResetSlotB()
	{
	}

	internal static void ResetSlotC()
	{
	}

	internal static void ResetSlotD()
	{
	}

	internal unsafe static void NoOpUintPtr(uint* t)
	{
	}

	/// <summary>
	/// nil is not read; nodes is reinterpreted as NodeDeallocator and tgj's result is returned as
	/// is.
	/// </summary>
	internal unsafe static PairElement* GetStdLoHandle(AllocatorNodes* nodes, _Nil nil, uint* _Val)
	{
		return tgj((NodeDeallocator*)nodes, _Val);
	}

	internal static void ResetSlotE()
	{
	}

	internal static void ResetSlotF()
	{
	}

	internal static void ResetSlotG()
	{
	}

	internal static void ResetSlotH()
	{
	}

	internal static void ResetSlotI()
	{
	}

	internal static void ResetSlotJ()
	{
	}

	internal static void ResetSlotK()
	{
	}

	internal static void ResetSlotL()
	{
	}

	/// <summary>
	/// Fetches the ImageSpace loader singleton on every call and passes it, cast to
	/// basic_iserializer, to LoadObjectWithSerializer; the Alt and Second variants do the same.
	/// </summary>
	internal unsafe static void LoadImageSpace(binary_iarchive* ar, ImageSpace* t)
	{
		LoadObjectWithSerializer((basic_iarchive*)ar, t, (basic_iserializer*)GetImageSpaceLoaderInstance());
	}

	/// <summary>
	/// Copies *value into *_Ptr only when _Ptr is non-null. The flag turns true only after that
	/// step, so the finally block frees the target only when the copy throws; a normal return,
	/// including one with a null _Ptr, frees nothing. The allocator is not read.
	/// </summary>
	internal unsafe static void AssignUintWithRollback(ElementAllocator* allocator, uint* _Ptr, uint* value)
	{
		uint* target = _Ptr;
		bool assigned = false;
		try
		{
			if (_Ptr != null)
			{
				*_Ptr = *value;
			}
			assigned = true;
		}
		finally
		{
			if (!assigned)
			{
				delete(target, _Ptr);
			}
		}
	}

	internal static void ResetSlotM()
	{
	}

	internal unsafe static void LoadImageSpaceAlt(binary_iarchive* ar, ImageSpace* t)
	{
		LoadObjectWithSerializer((basic_iarchive*)ar, t, (basic_iserializer*)GetImageSpaceLoaderInstance());
	}

	/// <summary>
	/// Same copy-then-rollback steps as AssignUintWithRollback; only the type of the first
	/// parameter differs.
	/// </summary>
	internal unsafe static void AssignUintWithRollbackAlt(PairAllocatorOwner* _Al, uint* _Ptr, uint* value)
	{
		uint* target = _Ptr;
		bool assigned = false;
		try
		{
			if (_Ptr != null)
			{
				*_Ptr = *value;
			}
			assigned = true;
		}
		finally
		{
			if (!assigned)
			{
				delete(target, _Ptr);
			}
		}
	}

	internal static void ResetSlotN()
	{
	}

	internal static void ResetSlotO()
	{
	}

	internal unsafe static void LoadImageSpaceSecond(binary_iarchive* ar, ImageSpace* t)
	{
		LoadObjectWithSerializer((basic_iarchive*)ar, t, (basic_iserializer*)GetImageSpaceLoaderInstance());
	}

	internal unsafe static void AssignUintWithRollbackSecond(PairAllocatorOwner* allocator, uint* _Ptr, uint* value)
	{
		uint* target = _Ptr;
		bool assigned = false;
		try
		{
			if (_Ptr != null)
			{
				*_Ptr = *value;
			}
			assigned = true;
		}
		finally
		{
			if (!assigned)
			{
				delete(target, _Ptr);
			}
		}
	}

	/// <summary>
	/// Returns the shared loader instance rather than building a new one.
	/// </summary>
	internal unsafe static ImageSpaceLoader* CreateImageSpaceLoaderHandle()
	{
		return GetImageSpaceLoaderInstance();
	}

	/// <summary>
	/// Frees the address it is given; the serializer argument is not read.
	/// </summary>
	internal static unsafe void DestroyImageSpaceLoaderHandle(ImageSpaceLoader* serializer, void* address)
	{
		delete(address);
	}

	/// <summary>
	/// Always reports the loader as valid.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ImageSpaceLoaderIsValid(ImageSpaceLoader* serializer)
	{
		return true;
	}

	internal unsafe static version_type* GetImageSpaceLoaderVersion(ImageSpaceLoader* serializer, version_type* version)
	{
		*(int*)version = 0;
		return version;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ImageSpaceLoaderIsEmpty(ImageSpaceLoader* serializer)
	{
		return false;
	}

	internal unsafe static void ResetImageSpaceLoader(ImageSpaceLoader* serializer)
	{
	}

	/// <summary>
	/// The handle comes from thw, and DestroyAicHandle frees it with delete.
	/// </summary>
	internal unsafe static aic* CreateAicHandle()
	{
		return thw();
	}

	internal unsafe static void DestroyAicHandle(aic* serializer, void* p)
	{
		delete(p);
	}

	internal unsafe static void ResetAic(aic* serializer)
	{
	}

	internal unsafe static aib* PassThroughAib(aib* entry)
	{
		return entry;
	}

	internal unsafe static void ReleaseAib(aib* entry)
	{
	}

	internal unsafe static sbyte* GetAicName(aic* serializer)
	{
		return null;
	}

	/// <summary>
	/// Caches the current loader singleton in imageSpaceLoaderInstance; calling again overwrites it
	/// with whatever the getter then returns.
	/// </summary>
	internal unsafe static void InitImageSpaceCache()
	{
		imageSpaceLoaderInstance = GetImageSpaceLoaderInstance();
	}

	/// <summary>
	/// Casts x to ImageSpace and hands it to pmp together with the version.
	/// </summary>
	internal unsafe static void LoadImageSpaceData(ImageSpaceLoader* serializer, basic_iarchive* ar, void* x, uint file_version)
	{
		pmp((binary_iarchive*)ar, (ImageSpace*)x, file_version);
	}

	internal unsafe static void DeleteImageSpace(ImageSpace* t)
	{
		delete(t);
	}

	internal unsafe static ImageSpace* CreateImageSpaceA(sbyte* name)
	{
		return null;
	}

	internal unsafe static ImageSpace* CreateImageSpaceB(sbyte* name)
	{
		return null;
	}

	internal unsafe static ImageSpace* CreateImageSpaceC(sbyte* name)
	{
		return null;
	}

	internal unsafe static ImageSpace* CreateImageSpaceD(sbyte* name)
	{
		return null;
	}

	internal unsafe static ImageSpace* CreateImageSpaceE(sbyte* name)
	{
		return null;
	}

	internal unsafe static sbyte* GetImageSpaceNameA()
	{
		return null;
	}

	internal unsafe static sbyte* GetImageSpaceNameB()
	{
		return null;
	}

	internal unsafe static void LoadImageSpaceFrame(binary_iarchive* ar, ImageSpace* t, uint file_version)
	{
		pmp(ar, t, file_version);
	}

	/// <summary>
	/// Centroid, SecondMoment and DeviationAngle each load through their own loader singleton; the
	/// Alt and Second variants below repeat these bodies.
	/// </summary>
	internal unsafe static void LoadCentroid(binary_iarchive* ar, Centroid* t)
	{
		LoadObjectWithSerializer((basic_iarchive*)ar, t, (basic_iserializer*)GetCentroidLoaderInstance());
	}

	internal unsafe static void LoadSecondMoment(binary_iarchive* ar, SecondMoment* t)
	{
		LoadObjectWithSerializer((basic_iarchive*)ar, t, (basic_iserializer*)GetSecondMomentLoaderInstance());
	}

	internal unsafe static void LoadDeviationAngle(binary_iarchive* ar, DeviationAngle* t)
	{
		LoadObjectWithSerializer((basic_iarchive*)ar, t, (basic_iserializer*)GetDeviationAngleLoaderInstance());
	}

	internal static void ResetSlotP()
	{
	}

	internal unsafe static void LoadCentroidAlt(binary_iarchive* ar, Centroid* t)
	{
		LoadObjectWithSerializer((basic_iarchive*)ar, t, (basic_iserializer*)GetCentroidLoaderInstance());
	}

	internal static void ResetSlotQ()
	{
	}

	internal unsafe static void LoadSecondMomentAlt(binary_iarchive* ar, SecondMoment* t)
	{
		LoadObjectWithSerializer((basic_iarchive*)ar, t, (basic_iserializer*)GetSecondMomentLoaderInstance());
	}

	internal static void ResetSlotR()
	{
	}

	internal unsafe static void LoadDeviationAngleAlt(binary_iarchive* ar, DeviationAngle* t)
	{
		LoadObjectWithSerializer((basic_iarchive*)ar, t, (basic_iserializer*)GetDeviationAngleLoaderInstance());
	}

	internal static void ResetSlotS()
	{
	}

	internal static void ResetSlotT()
	{
	}

	internal unsafe static void LoadCentroidSecond(binary_iarchive* ar, Centroid* t)
	{
		LoadObjectWithSerializer((basic_iarchive*)ar, t, (basic_iserializer*)GetCentroidLoaderInstance());
	}

	internal static void ResetSlotU()
	{
	}

	internal static void ResetSlotV()
	{
	}

	internal unsafe static void LoadSecondMomentSecond(binary_iarchive* ar, SecondMoment* t)
	{
		LoadObjectWithSerializer((basic_iarchive*)ar, t, (basic_iserializer*)GetSecondMomentLoaderInstance());
	}

	internal static void ResetSlotW()
	{
	}

	internal static void ResetSlotX()
	{
	}

	internal unsafe static void LoadDeviationAngleSecond(binary_iarchive* ar, DeviationAngle* t)
	{
		LoadObjectWithSerializer((basic_iarchive*)ar, t, (basic_iserializer*)GetDeviationAngleLoaderInstance());
	}

	/// <summary>
	/// Like the ImageSpace handle pair: creation returns the singleton and destruction frees the
	/// given address.
	/// </summary>
	internal unsafe static CentroidLoader* CreateCentroidLoaderHandle()
	{
		return GetCentroidLoaderInstance();
	}

	internal static unsafe void DestroyCentroidLoaderHandle(CentroidLoader* serializer, void* address)
	{
		delete(address);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool CentroidLoaderIsValid(CentroidLoader* serializer)
	{
		return true;
	}

	internal unsafe static version_type* GetCentroidLoaderVersion(CentroidLoader* serializer, version_type* version)
	{
		*(int*)version = 0;
		return version;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool CentroidLoaderIsEmpty(CentroidLoader* serializer)
	{
		return false;
	}

	internal unsafe static SecondMomentLoader* CreateSecondMomentLoaderHandle()
	{
		return GetSecondMomentLoaderInstance();
	}

	internal static unsafe void DestroySecondMomentLoaderHandle(SecondMomentLoader* serializer, void* address)
	{
		delete(address);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool SecondMomentLoaderIsValid(SecondMomentLoader* serializer)
	{
		return true;
	}

	/// <summary>
	/// Unlike the Centroid and DeviationAngle loaders, which write 0, this one writes 1, so a
	/// caller comparing versions sees SecondMoment at 1.
	/// </summary>
	internal unsafe static version_type* GetSecondMomentLoaderVersion(SecondMomentLoader* serializer, version_type* version)
	{
		*(int*)version = 1;
		return version;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool SecondMomentLoaderIsEmpty(SecondMomentLoader* serializer)
	{
		return false;
	}

	internal unsafe static DeviationAngleLoader* CreateDeviationAngleLoaderHandle()
	{
		return GetDeviationAngleLoaderInstance();
	}

	internal static unsafe void DestroyDeviationAngleLoaderHandle(DeviationAngleLoader* serializer, void* address)
	{
		delete(address);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool DeviationAngleLoaderIsValid(DeviationAngleLoader* serializer)
	{
		return true;
	}

	internal unsafe static version_type* GetDeviationAngleLoaderVersion(DeviationAngleLoader* serializer, version_type* version)
	{
		*(int*)version = 0;
		return version;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool DeviationAngleLoaderIsEmpty(DeviationAngleLoader* serializer)
	{
		return false;
	}

	internal unsafe static void ResetCentroidLoader(CentroidLoader* serializer)
	{
	}

	internal unsafe static void ResetSecondMomentLoader(SecondMomentLoader* serializer)
	{
	}

	internal unsafe static void ResetDeviationAngleLoader(DeviationAngleLoader* serializer)
	{
	}

	/// <summary>
	/// The ait, aiv and aix handles come from tmu, tmv and tmw and are each freed with delete.
	/// </summary>
	internal unsafe static ait* CreateAitHandle()
	{
		return tmu();
	}

	internal unsafe static void DestroyAitHandle(ait* serializer, void* p)
	{
		delete(p);
	}

	internal unsafe static aiv* CreateAivHandle()
	{
		return tmv();
	}

	internal unsafe static void DestroyAivHandle(aiv* serializer, void* p)
	{
		delete(p);
	}

	internal unsafe static aix* CreateAixHandle()
	{
		return tmw();
	}

	internal unsafe static void DestroyAixHandle(aix* serializer, void* p)
	{
		delete(p);
	}

	internal unsafe static void ResetAit(ait* serializer)
	{
	}

	internal unsafe static void ResetAiv(aiv* serializer)
	{
	}

	internal unsafe static void ResetAix(aix* serializer)
	{
	}

	internal unsafe static ais* PassThroughAis(ais* entry)
	{
		return entry;
	}

	internal unsafe static void ReleaseAis(ais* entry)
	{
	}

	internal unsafe static aiu* PassThroughAiu(aiu* entry)
	{
		return entry;
	}

	internal unsafe static void ReleaseAiu(aiu* entry)
	{
	}

	internal unsafe static aiw* PassThroughAiw(aiw* entry)
	{
		return entry;
	}

	internal unsafe static void ReleaseAiw(aiw* entry)
	{
	}

	internal unsafe static sbyte* GetAitName(ait* serializer)
	{
		return null;
	}

	internal unsafe static sbyte* GetAivName(aiv* serializer)
	{
		return null;
	}

	internal unsafe static sbyte* GetAixName(aix* serializer)
	{
		return null;
	}

	/// <summary>
	/// Each Init…Cache call stores the current loader singleton in its static field, and each
	/// Load…Data call casts x to the matching type and forwards it with the version to pmp.
	/// </summary>
	internal unsafe static void InitCentroidCache()
	{
		centroidLoaderInstance = GetCentroidLoaderInstance();
	}

	internal unsafe static void LoadCentroidData(CentroidLoader* serializer, basic_iarchive* ar, void* x, uint file_version)
	{
		pmp((binary_iarchive*)ar, (Centroid*)x, file_version);
	}

	internal unsafe static void InitSecondMomentCache()
	{
		secondMomentLoaderInstance = GetSecondMomentLoaderInstance();
	}

	internal unsafe static void LoadSecondMomentData(SecondMomentLoader* serializer, basic_iarchive* ar, void* x, uint file_version)
	{
		pmp((binary_iarchive*)ar, (SecondMoment*)x, file_version);
	}

	internal unsafe static void InitDeviationCache()
	{
		deviationAngleLoaderInstance = GetDeviationAngleLoaderInstance();
	}

	internal unsafe static void LoadDeviationData(DeviationAngleLoader* serializer, basic_iarchive* ar, void* x, uint file_version)
	{
		pmp((binary_iarchive*)ar, (DeviationAngle*)x, file_version);
	}

	/// <summary>
	/// These three free the object with delete and do no null check or extra step first, unlike
	/// DeleteProcessedFrame.
	/// </summary>
	internal unsafe static void DeleteCentroid(Centroid* t)
	{
		delete(t);
	}

	internal unsafe static void DeleteSecondMoment(SecondMoment* t)
	{
		delete(t);
	}

	internal unsafe static void DeleteDeviationAngle(DeviationAngle* t)
	{
		delete(t);
	}

	/// <summary>
	/// All fifteen factories in this group return null for any name.
	/// </summary>
	internal unsafe static Centroid* CreateCentroidA(sbyte* name)
	{
		return null;
	}

	internal unsafe static Centroid* CreateCentroidB(sbyte* name)
	{
		return null;
	}

	internal unsafe static Centroid* CreateCentroidC(sbyte* name)
	{
		return null;
	}

	internal unsafe static Centroid* CreateCentroidD(sbyte* name)
	{
		return null;
	}

	internal unsafe static Centroid* CreateCentroidE(sbyte* name)
	{
		return null;
	}

	internal unsafe static SecondMoment* CreateSecondMomentA(sbyte* name)
	{
		return null;
	}

	internal unsafe static SecondMoment* CreateSecondMomentB(sbyte* name)
	{
		return null;
	}

	internal unsafe static SecondMoment* CreateSecondMomentC(sbyte* name)
	{
		return null;
	}

	internal unsafe static SecondMoment* CreateSecondMomentD(sbyte* name)
	{
		return null;
	}

	internal unsafe static SecondMoment* CreateSecondMomentE(sbyte* name)
	{
		return null;
	}

	internal unsafe static DeviationAngle* CreateDeviationAngleA(sbyte* name)
	{
		return null;
	}

	internal unsafe static DeviationAngle* CreateDeviationAngleB(sbyte* name)
	{
		return null;
	}

	internal unsafe static DeviationAngle* CreateDeviationAngleC(sbyte* name)
	{
		return null;
	}

	internal unsafe static DeviationAngle* CreateDeviationAngleD(sbyte* name)
	{
		return null;
	}

	internal unsafe static DeviationAngle* CreateDeviationAngleE(sbyte* name)
	{
		return null;
	}

	/// <summary>
	/// Each of these six returns null.
	/// </summary>
	internal unsafe static sbyte* GetLookupNameA()
	{
		return null;
	}

	internal unsafe static sbyte* GetLookupNameB()
	{
		return null;
	}

	internal unsafe static sbyte* GetLookupNameC()
	{
		return null;
	}

	internal unsafe static sbyte* GetLookupNameD()
	{
		return null;
	}

	internal unsafe static sbyte* GetLookupNameE()
	{
		return null;
	}

	internal unsafe static sbyte* GetLookupNameF()
	{
		return null;
	}

	/// <summary>
	/// These three forward to pmp unchanged, as the Load…Data callbacks do after their casts.
	/// </summary>
	internal unsafe static void LoadCentroidFrame(binary_iarchive* ar, Centroid* t, uint file_version)
	{
		pmp(ar, t, file_version);
	}

	internal unsafe static void LoadSecondMomentFrame(binary_iarchive* ar, SecondMoment* t, uint file_version)
	{
		pmp(ar, t, file_version);
	}

	internal unsafe static void LoadDeviationFrame(binary_iarchive* ar, DeviationAngle* t, uint file_version)
	{
		pmp(ar, t, file_version);
	}

	/// <summary>
	/// Any reason other than uint.MaxValue counts as active.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsNativeModuleActive()
	{
		return __native_dllmain_reason != uint.MaxValue;
	}

	/// <summary>
	/// 1 is the Windows DllMain process-attach reason.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsProcessAttachReason()
	{
		return __native_dllmain_reason == 1u;
	}

	/// <summary>
	/// 0 is the Windows DllMain process-detach reason.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsProcessDetachReason()
	{
		return __native_dllmain_reason == 0u;
	}

	/// <summary>
	/// True when no reason is set, or when the reason is neither attach nor detach; for example,
	/// reason 1 gives false and reason 2 gives true.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsNativeStartupPending()
	{
		if (!IsNativeModuleActive())
		{
			return true;
		}
		return !IsProcessAttachReason() && !IsProcessDetachReason();
	}

	/// <summary>
	/// Wraps both the first failure and a later one into a single exception.
	/// </summary>
	internal static void ThrowNestedModuleLoadFailure(Exception innerException, Exception nestedException)
	{
		throw new ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
	}

	internal static void ThrowModuleLoadFailure(string errorMessage)
	{
		throw new ModuleLoadException(errorMessage);
	}

	internal static void ThrowModuleLoadFailure(string errorMessage, Exception innerException)
	{
		throw new ModuleLoadException(errorMessage, innerException);
	}

	/// <summary>
	/// Adds the handler to the module uninitializer, which RegisterUnloadEvents uses to hook
	/// OnAppDomainUnload.
	/// </summary>
	internal static void RegisterUninitializer(EventHandler handler)
	{
		ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
	}

	/// <summary>
	/// Keeps a boxed int.MaxValue alive and returns 0; the cookie is not read.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static int KeepAliveCookie(void* cookie)
	{
		GC.KeepAlive(int.MaxValue);
		return 0;
	}

	/// <summary>
	/// True when tqb() holds and ltr is clear, or else when tqc() holds, ltu is clear and native
	/// startup is still uninitialized. Because of short-circuiting, tqc runs only when the first
	/// branch fails.
	/// </summary>
	[SecuritySafeCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ShouldRunNativeStartup()
	{
		return (tqb() && !ltr) || (tqc() && !ltu && __native_startup_state == __enative_startup_state.__uninitialized);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsNativeStartupDone()
	{
		return ltt;
	}

	/// <summary>
	/// While ProgressLimit is 0, OnAppDomainUnload does nothing.
	/// </summary>
	internal static void ResetUnloadPending()
	{
		ProgressLimit = 0;
	}

	/// <summary>
	/// Setting ProgressCounter back to 0 lets the next OnAppDomainUnload pass its once-only
	/// exchange again.
	/// </summary>
	internal static void ResetStartupGuard()
	{
		ProgressCounter = 0;
	}

	internal static void ResetInitialized()
	{
		IsInitialized = false;
	}

	internal static void ResetInitProgress()
	{
		InitProgress = Progress.State.Initial;
	}

	internal static void ResetUnloadProgress()
	{
		ProgressStateThree = Progress.State.Initial;
	}

	internal static void ResetCleanupProgress()
	{
		CleanupProgress = Progress.State.Initial;
	}

	internal static void ResetRegisterProgress()
	{
		ProgressStateTwo = Progress.State.Initial;
	}

	/// <summary>
	/// Passes tre the language support block and the message for a failure in this step, then calls
	/// tqf.
	/// </summary>
	[SecurityCritical]
	internal unsafe static void InitializeAppDomainSupport(LanguageSupport* languageSupport)
	{
		tre((OpaqueBlock41*)languageSupport, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		tqf();
	}

	/// <summary>
	/// OnAppDomainUnload is registered only after tre has received the message for this step.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void RegisterUnloadEvents(LanguageSupport* languageSupport)
	{
		tre((OpaqueBlock41*)languageSupport, "The C++ module failed to load during registration for the unload events.\n");
		RegisterUninitializer(new EventHandler(OnAppDomainUnload));
	}

	[SecurityCritical]
	internal static void RunAppExitCallback()
	{
		_app_exit_callback();
	}

	/// <summary>
	/// ltr and ltu are cleared, and native startup state is set back to uninitialized when lud was
	/// set. That leaves ShouldRunNativeStartup able to return true again. _cexit runs only in the
	/// lud case.
	/// </summary>
	[SecurityCritical]
	internal unsafe static int RunExitCallbacks(void* cookie)
	{
		_exit_callback();
		ltr = false;
		if (lud)
		{
			_cexit();
			__native_startup_state = __enative_startup_state.__uninitialized;
			lud = false;
		}
		ltu = false;
		return 0;
	}

	/// <summary>
	/// Runs on appdomain unload and does its work at most once until ProgressCounter is reset.
	/// </summary>
	[PrePrepareMethod]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	internal static void OnAppDomainUnload(object source, EventArgs arguments)
	{
		// Exchange returns the old value, so only the first caller sees 0; a second unload in the
		// same domain skips the body.
		if (ProgressLimit != 0 && Interlocked.Exchange(ref ProgressCounter, 1) == 0)
		{
			// ltv counts live domains: from 2 it drops to 1 and tqw is skipped, while the next
			// domain takes it to 0 and runs tqw after its exit callback.
			bool lastDomain = Interlocked.Decrement(ref ltv) == 0;
			RunAppExitCallback();
			if (lastDomain)
			{
				tqw();
			}
		}
	}
}
