/*
 * Provides the native-side callbacks that Boost.Serialization archives use to load Wavefront
 * backend objects and standard containers. Per-type Create functions hand out a loader, facet or
 * serializer taken from a matching singleton getter, and the paired Finalize, Destroy or Free
 * functions dispose of the objects those loaders built. Load functions widen a binary input
 * archive to its basic base type and pass the target object and its type's loader to
 * LoadObjectWithSerializer; a loader's Create function and its Load function call the same getter.
 * Each loader or facet also gives a fixed tracking answer and a fixed class version, written into
 * a caller-supplied version_type. InitializeSerializerCache and the InitializeCache functions
 * store singletons in Module1 fields, Save functions copy primitives 1, 2 or 4 bytes wide, and the
 * Release, key, lookup and hook functions return without touching what they are given.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security;
using Velvilia.WavefrontBackend;
using boost.archive;
using std;

internal unsafe partial class Module1
{
    /// <summary>
    /// Returns the pointer from GetTrackingFacetSingleton and allocates nothing. InitializeCacheDii
    /// stores the same getter's result in trackingFacetInstance, and ReleaseTrackingFacet leaves
    /// the pointer alone, so no function in this file frees what this hands out.
    /// </summary>
    internal static boost.archive.detail.TrackingFacet* CreateTrackingFacet()
    {
        return GetTrackingFacetSingleton();
    }

    /// <summary>
    /// Answers true for any facet, null included, because the argument is never read. The U1
    /// marshalling sends the bool back as a single byte, so native callers see 0 or 1 rather than a
    /// four-byte value.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ShouldTrackFacet(boost.archive.detail.TrackingFacet* facet)
    {
        return true;
    }

    /// <summary>
    /// Writes 0 as an int into the first four bytes at version and returns that same pointer so the
    /// caller can use it directly. version must point to at least four writable bytes, the width
    /// SaveVersionType transfers for a version_type.
    /// </summary>
    internal static boost.archive.version_type* GetTrackingFacetVersion(boost.archive.detail.TrackingFacet* facet, boost.archive.version_type* version)
    {
        *(int*)version = 0;
        return version;
    }

    /// <summary>
    /// Answers false without reading the facet. Every ShouldTrack function in this file answers
    /// true and every ShouldNotTrack function answers false, so the pairs never disagree.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ShouldNotTrackFacet(boost.archive.detail.TrackingFacet* facet)
    {
        return false;
    }

    /// <summary>
    /// Same pattern as CreateTrackingFacet for the class-id facet. The result comes from
    /// GetClassIdFacetSingleton, which InitializeCacheCrl also caches in classIdFacetInstance.
    /// </summary>
    internal static boost.archive.detail.ClassIdFacet* CreateClassIdFacet()
    {
        return GetClassIdFacetSingleton();
    }

    /// <summary>
    /// Fixed true answer; the facet pointer is not read, so a null facet gives the same result.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ShouldTrackClassId(boost.archive.detail.ClassIdFacet* facet)
    {
        return true;
    }

    /// <summary>
    /// Reports class version 0 by storing an int through version and handing the pointer back
    /// unchanged.
    /// </summary>
    internal static boost.archive.version_type* GetClassIdVersion(boost.archive.detail.ClassIdFacet* facet, boost.archive.version_type* version)
    {
        *(int*)version = 0;
        return version;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ShouldNotTrackClassId(boost.archive.detail.ClassIdFacet* facet)
    {
        return false;
    }

    /// <summary>
    /// Object-id facet, taken from GetObjectIdFacetSingleton, which InitializeCacheDip also stores
    /// in objectIdFacetInstance. SaveObjectIdType moves object_id_type values 4 bytes at a time.
    /// </summary>
    internal static boost.archive.detail.ObjectIdFacet* CreateObjectIdFacet()
    {
        return GetObjectIdFacetSingleton();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ShouldTrackObjectId(boost.archive.detail.ObjectIdFacet* facet)
    {
        return true;
    }

    /// <summary>
    /// Version 0, written as a four-byte int at version, as with the other facets.
    /// </summary>
    internal static boost.archive.version_type* GetObjectIdVersion(boost.archive.detail.ObjectIdFacet* facet, boost.archive.version_type* version)
    {
        *(int*)version = 0;
        return version;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ShouldNotTrackObjectId(boost.archive.detail.ObjectIdFacet* facet)
    {
        return false;
    }

    /// <summary>
    /// Object-reference facet from GetObjectReferenceFacetSingleton, also cached by
    /// InitializeCacheCnk. Its object_reference_type values are saved 4 bytes wide by
    /// SaveObjectReferenceType.
    /// </summary>
    internal static boost.archive.detail.ObjectReferenceFacet* CreateObjectReferenceFacet()
    {
        return GetObjectReferenceFacetSingleton();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ShouldTrackObjectReference(boost.archive.detail.ObjectReferenceFacet* facet)
    {
        return true;
    }

    /// <summary>
    /// Stores 0 at version and returns the same pointer.
    /// </summary>
    internal static boost.archive.version_type* GetObjectReferenceVersion(boost.archive.detail.ObjectReferenceFacet* facet, boost.archive.version_type* version)
    {
        *(int*)version = 0;
        return version;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ShouldNotTrackObjectReference(boost.archive.detail.ObjectReferenceFacet* facet)
    {
        return false;
    }

    /// <summary>
    /// Class-info facet from GetClassInfoFacetSingleton; InitializeCacheDem keeps the same getter's
    /// result in classInfoFacetInstance.
    /// </summary>
    internal static boost.archive.detail.ClassInfoFacet* CreateClassInfoFacet()
    {
        return GetClassInfoFacetSingleton();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ShouldTrackClassInfo(boost.archive.detail.ClassInfoFacet* facet)
    {
        return true;
    }

    /// <summary>
    /// Version 0, written through an int pointer, so four bytes at version change.
    /// </summary>
    internal static boost.archive.version_type* GetClassInfoVersion(boost.archive.detail.ClassInfoFacet* facet, boost.archive.version_type* version)
    {
        *(int*)version = 0;
        return version;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ShouldNotTrackClassInfo(boost.archive.detail.ClassInfoFacet* facet)
    {
        return false;
    }

    /// <summary>
    /// Version facet from GetVersionFacetSingleton, which InitializeCacheCuh also stores in
    /// versionFacetInstance.
    /// </summary>
    internal static boost.archive.detail.VersionFacet* CreateVersionFacet()
    {
        return GetVersionFacetSingleton();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ShouldTrackVersion(boost.archive.detail.VersionFacet* facet)
    {
        return true;
    }

    /// <summary>
    /// The name says level, but the write is the same as in the other facet version functions: 0
    /// goes into the four bytes at version, and the pointer is returned.
    /// </summary>
    internal static boost.archive.version_type* GetVersionFacetLevel(boost.archive.detail.VersionFacet* facet, boost.archive.version_type* version)
    {
        *(int*)version = 0;
        return version;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ShouldNotTrackVersion(boost.archive.detail.VersionFacet* facet)
    {
        return false;
    }

    /// <summary>
    /// Export facet from GetExportFacetSingleton; InitializeCacheCdu caches the same getter's
    /// result in exportFacetInstance.
    /// </summary>
    internal static boost.archive.detail.ExportFacet* CreateExportFacet()
    {
        return GetExportFacetSingleton();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ShouldTrackExport(boost.archive.detail.ExportFacet* facet)
    {
        return true;
    }

    /// <summary>
    /// Version 0 for the export facet, same four-byte write as the others.
    /// </summary>
    internal static boost.archive.version_type* GetExportFacetVersion(boost.archive.detail.ExportFacet* facet, boost.archive.version_type* version)
    {
        *(int*)version = 0;
        return version;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ShouldNotTrackExport(boost.archive.detail.ExportFacet* facet)
    {
        return false;
    }

    /// <summary>
    /// Returns without reading or freeing archive. An archive base cached by
    /// InitializeSerializerCache therefore stays in place after this call.
    /// </summary>
    internal static void ReleaseMessagePacketLoader(boost.archive.detail.ArchiveBase* archive)
    {
        return;
    }

    /// <summary>
    /// Same empty release for the output-side archive base that InitializeCacheDdy stores in
    /// archiveBaseOutInstance.
    /// </summary>
    internal static void ReleaseSerializableMaskLoader(boost.archive.detail.ArchiveBaseOut* archive)
    {
        return;
    }

    /// <summary>
    /// Does not free the facet. CreateTrackingFacet only forwards a getter's pointer, so repeated
    /// Create and Release pairs leave the object where it is.
    /// </summary>
    internal static void ReleaseTrackingFacet(boost.archive.detail.TrackingFacet* facet)
    {
        return;
    }

    /// <summary>
    /// The class-id, object-id, object-reference, class-info, version and export releases below are
    /// empty in the same way.
    /// </summary>
    internal static void ReleaseClassIdFacet(boost.archive.detail.ClassIdFacet* facet)
    {
        return;
    }

    internal static void ReleaseObjectIdFacet(boost.archive.detail.ObjectIdFacet* facet)
    {
        return;
    }

    internal static void ReleaseObjectReferenceFacet(boost.archive.detail.ObjectReferenceFacet* facet)
    {
        return;
    }

    internal static void ReleaseClassInfoFacet(boost.archive.detail.ClassInfoFacet* facet)
    {
        return;
    }

    internal static void ReleaseVersionFacet(boost.archive.detail.VersionFacet* facet)
    {
        return;
    }

    internal static void ReleaseExportFacet(boost.archive.detail.ExportFacet* facet)
    {
        return;
    }

    /// <summary>
    /// MessagePacket serializer from GetMessagePacketSerializerInstance. Objects of that type are
    /// disposed through DestroyMessagePacket below, not by releasing the serializer.
    /// </summary>
    internal static boost.serialization.MessagePacketSerializer* CreateMessagePacketSerializer()
    {
        return GetMessagePacketSerializerInstance();
    }

    /// <summary>
    /// Destroys one object that arrives as an untyped pointer. A null p is skipped; otherwise p is
    /// cast to MessagePacket and passed to DeleteMessagePacket with 1u, the same call
    /// DestroyMessagePacketIfSet makes. serializer is not read.
    /// </summary>
    internal static void DestroyMessagePacket(boost.serialization.MessagePacketSerializer* serializer, void* p)
    {
        // Because of this test an empty pointer never reaches DeleteMessagePacket.
        if (p != null)
        {
            DeleteMessagePacket((Velvilia.WavefrontBackend.MessagePacket*)p, 1u);
        }
        return;
    }

    /// <summary>
    /// SerializableMask serializer from its getter. DestroySerializableMask disposes the objects of
    /// that type.
    /// </summary>
    internal static boost.serialization.SerializableMaskSerializer* CreateSerializableMaskSerializer()
    {
        return GetSerializableMaskSerializerInstance();
    }

    /// <summary>
    /// Casts p to SerializableMask and passes it to DeleteSerializableMask. There is no null test
    /// here, unlike DestroyMessagePacket, so null handling is left to DeleteSerializableMask.
    /// </summary>
    internal static void DestroySerializableMask(boost.serialization.SerializableMaskSerializer* serializer, void* p)
    {
        DeleteSerializableMask((Velvilia.WavefrontBackend.SerializableMask*)p);
        return;
    }

    /// <summary>
    /// Rz raw-buffer serializer from its getter; FreeRawBufferRz disposes the buffers that go with
    /// it.
    /// </summary>
    internal static boost.serialization.RawBufferSerializerRz* CreateRawBufferSerializerRz()
    {
        return GetRawBufferSerializerRzInstance();
    }

    /// <summary>
    /// Passes p straight to delete with no cast, so the buffer is released as untyped memory and
    /// not through a typed function such as DeleteMessagePacket.
    /// </summary>
    internal static void FreeRawBufferRz(boost.serialization.RawBufferSerializerRz* serializer, void* p)
    {
        delete(p);
        return;
    }

    /// <summary>
    /// ReferenceSettings serializer from its getter; objects of that type go to
    /// DestroyReferenceSettings.
    /// </summary>
    internal static boost.serialization.ReferenceSettingsSerializer* CreateReferenceSettingsSerializer()
    {
        return GetReferenceSettingsSerializerInstance();
    }

    /// <summary>
    /// Casts p to ReferenceSettings and hands it to DeleteReferenceSettings without a null test;
    /// serializer is not read.
    /// </summary>
    internal static void DestroyReferenceSettings(boost.serialization.ReferenceSettingsSerializer* serializer, void* p)
    {
        DeleteReferenceSettings((Velvilia.WavefrontBackend.ReferenceSettings*)p);
        return;
    }

    /// <summary>
    /// The Sd, Sf, Sh, Sj and Sl serializers follow the Rz pattern: a Create that forwards a
    /// getter's pointer and a Free that hands the buffer to delete.
    /// </summary>
    internal static boost.serialization.RawBufferSerializerSd* CreateRawBufferSerializerSd()
    {
        return GetRawBufferSerializerSdInstance();
    }

    /// <summary>
    /// Untyped delete of p, as in FreeRawBufferRz.
    /// </summary>
    internal static void FreeRawBufferSd(boost.serialization.RawBufferSerializerSd* serializer, void* p)
    {
        delete(p);
        return;
    }

    internal static boost.serialization.RawBufferSerializerSf* CreateRawBufferSerializerSf()
    {
        return GetRawBufferSerializerSfInstance();
    }

    internal static void FreeRawBufferSf(boost.serialization.RawBufferSerializerSf* serializer, void* p)
    {
        delete(p);
        return;
    }

    internal static boost.serialization.RawBufferSerializerSh* CreateRawBufferSerializerSh()
    {
        return GetRawBufferSerializerShInstance();
    }

    internal static void FreeRawBufferSh(boost.serialization.RawBufferSerializerSh* serializer, void* p)
    {
        delete(p);
        return;
    }

    internal static boost.serialization.RawBufferSerializerSj* CreateRawBufferSerializerSj()
    {
        return GetRawBufferSerializerSjInstance();
    }

    internal static void FreeRawBufferSj(boost.serialization.RawBufferSerializerSj* serializer, void* p)
    {
        delete(p);
        return;
    }

    internal static boost.serialization.RawBufferSerializerSl* CreateRawBufferSerializerSl()
    {
        return GetRawBufferSerializerSlInstance();
    }

    internal static void FreeRawBufferSl(boost.serialization.RawBufferSerializerSl* serializer, void* p)
    {
        delete(p);
        return;
    }

    /// <summary>
    /// Leaves the serializer in place. In this file disposal applies only to the objects a
    /// serializer loads, through the Destroy and Free functions above; the serializers themselves
    /// are never freed here.
    /// </summary>
    internal static void ReleaseMessagePacketSerializer(boost.serialization.MessagePacketSerializer* serializer)
    {
        return;
    }

    internal static void ReleaseSerializableMaskSerializer(boost.serialization.SerializableMaskSerializer* serializer)
    {
        return;
    }

    internal static void ReleaseRawBufferSerializerRz(boost.serialization.RawBufferSerializerRz* serializer)
    {
        return;
    }

    internal static void ReleaseReferenceSettingsSerializer(boost.serialization.ReferenceSettingsSerializer* serializer)
    {
        return;
    }

    internal static void ReleaseRawBufferSerializerSd(boost.serialization.RawBufferSerializerSd* serializer)
    {
        return;
    }

    internal static void ReleaseRawBufferSerializerSf(boost.serialization.RawBufferSerializerSf* serializer)
    {
        return;
    }

    internal static void ReleaseRawBufferSerializerSh(boost.serialization.RawBufferSerializerSh* serializer)
    {
        return;
    }

    internal static void ReleaseRawBufferSerializerSj(boost.serialization.RawBufferSerializerSj* serializer)
    {
        return;
    }

    internal static void ReleaseRawBufferSerializerSl(boost.serialization.RawBufferSerializerSl* serializer)
    {
        return;
    }

    /// <summary>
    /// Returns its argument unchanged, null included, so the caller gets back exactly the pointer
    /// it passed. ReleaseSingletonRu is the matching empty release, and the Rw through Sk pairs
    /// below repeat this shape.
    /// </summary>
    internal static boost.serialization.SingletonRu* PassThroughSingletonRu(boost.serialization.SingletonRu* singleton)
    {
        return singleton;
    }

    internal static void ReleaseSingletonRu(boost.serialization.SingletonRu* singleton)
    {
        return;
    }

    internal static boost.serialization.SingletonRw* PassThroughSingletonRw(boost.serialization.SingletonRw* singleton)
    {
        return singleton;
    }

    internal static void ReleaseSingletonRw(boost.serialization.SingletonRw* singleton)
    {
        return;
    }

    internal static boost.serialization.SingletonRy* PassThroughSingletonRy(boost.serialization.SingletonRy* singleton)
    {
        return singleton;
    }

    internal static void ReleaseSingletonRy(boost.serialization.SingletonRy* singleton)
    {
        return;
    }

    internal static boost.serialization.SingletonSa* PassThroughSingletonSa(boost.serialization.SingletonSa* singleton)
    {
        return singleton;
    }

    internal static void ReleaseSingletonSa(boost.serialization.SingletonSa* singleton)
    {
        return;
    }

    internal static boost.serialization.SingletonSc* PassThroughSingletonSc(boost.serialization.SingletonSc* singleton)
    {
        return singleton;
    }

    internal static void ReleaseSingletonSc(boost.serialization.SingletonSc* singleton)
    {
        return;
    }

    internal static boost.serialization.SingletonSe* PassThroughSingletonSe(boost.serialization.SingletonSe* singleton)
    {
        return singleton;
    }

    internal static void ReleaseSingletonSe(boost.serialization.SingletonSe* singleton)
    {
        return;
    }

    internal static boost.serialization.SingletonSg* PassThroughSingletonSg(boost.serialization.SingletonSg* singleton)
    {
        return singleton;
    }

    internal static void ReleaseSingletonSg(boost.serialization.SingletonSg* singleton)
    {
        return;
    }

    internal static boost.serialization.SingletonSi* PassThroughSingletonSi(boost.serialization.SingletonSi* singleton)
    {
        return singleton;
    }

    internal static void ReleaseSingletonSi(boost.serialization.SingletonSi* singleton)
    {
        return;
    }

    internal static boost.serialization.SingletonSk* PassThroughSingletonSk(boost.serialization.SingletonSk* singleton)
    {
        return singleton;
    }

    internal static void ReleaseSingletonSk(boost.serialization.SingletonSk* singleton)
    {
        return;
    }

    /// <summary>
    /// Same pass-through for singleton_module: the pointer comes back as given, and
    /// ReleaseSingletonModule does nothing with it.
    /// </summary>
    internal static boost.serialization.singleton_module* PassThroughSingletonModule(boost.serialization.singleton_module* singleton)
    {
        return singleton;
    }

    internal static void ReleaseSingletonModule(boost.serialization.singleton_module* singleton)
    {
        return;
    }

    /// <summary>
    /// Returns null for any serializer. Every key getter in this group does the same, so a caller
    /// that reads the key must handle null.
    /// </summary>
    internal static sbyte* GetMessagePacketSerializerKey(boost.serialization.MessagePacketSerializer* serializer)
    {
        return null;
    }

    internal static sbyte* GetSerializableMaskSerializerKey(boost.serialization.SerializableMaskSerializer* serializer)
    {
        return null;
    }

    internal static sbyte* GetRawBufferRzKey(boost.serialization.RawBufferSerializerRz* serializer)
    {
        return null;
    }

    internal static sbyte* GetReferenceSettingsSerializerKey(boost.serialization.ReferenceSettingsSerializer* serializer)
    {
        return null;
    }

    internal static sbyte* GetRawBufferSdKey(boost.serialization.RawBufferSerializerSd* serializer)
    {
        return null;
    }

    internal static sbyte* GetRawBufferSfKey(boost.serialization.RawBufferSerializerSf* serializer)
    {
        return null;
    }

    internal static sbyte* GetRawBufferShKey(boost.serialization.RawBufferSerializerSh* serializer)
    {
        return null;
    }

    internal static sbyte* GetRawBufferSjKey(boost.serialization.RawBufferSerializerSj* serializer)
    {
        return null;
    }

    internal static sbyte* GetRawBufferSlKey(boost.serialization.RawBufferSerializerSl* serializer)
    {
        return null;
    }

    /// <summary>
    /// Stores the result of GetArchiveBaseSingleton in archiveBaseInstance. Code that reads that
    /// field sees the singleton only after this has run; running it again only stores the getter's
    /// current result.
    /// </summary>
    internal static void InitializeSerializerCache()
    {
        archiveBaseInstance = GetArchiveBaseSingleton();
        return;
    }

    /// <summary>
    /// Loads one MessagePacket. ar is cast to binary_iarchive, so it has to be a binary input
    /// archive, and x has to point to MessagePacket storage. file_version, the class version
    /// Boost.Serialization reads from the archive for this object, is passed on unchanged.
    /// </summary>
    internal static void LoadMessagePacketFromArchive(boost.archive.detail.ArchiveBase* serializer, boost.archive.detail.basic_iarchive* ar, void* x, uint file_version)
    {
        LoadMessagePacket((boost.archive.binary_iarchive*)ar, (Velvilia.WavefrontBackend.MessagePacket*)x, file_version);
        return;
    }

    /// <summary>
    /// Empty hook. Calling it changes no state, and the other PrepareArchiveHook functions in this
    /// file are empty as well.
    /// </summary>
    internal static void PrepareArchiveHookV()
    {
        return;
    }

    internal static void PrepareArchiveHookW()
    {
        return;
    }

    /// <summary>
    /// Loads an HxState through the loader from GetSzLoaderInstance, the one CreateSzLoader also
    /// returns and whose FinalizeStdHx frees an HxState. The binary archive is widened to
    /// basic_iarchive because LoadObjectWithSerializer takes the base type.
    /// </summary>
    internal static void LoadStdHx(boost.archive.binary_iarchive* ar, std.HxState* t)
    {
        LoadObjectWithSerializer((boost.archive.detail.basic_iarchive*)ar, t, (boost.archive.detail.basic_iserializer*)GetSzLoaderInstance());
        return;
    }

    internal static void PrepareArchiveHookY()
    {
        return;
    }

    internal static void PrepareArchiveHookZ()
    {
        return;
    }

    /// <summary>
    /// ReferenceCreationStepResult is loaded through the loader from
    /// GetReferenceCreationStepLoaderInstance, which reports version 0 and is finalized by
    /// FreeReferenceCreationStepResult.
    /// </summary>
    internal static void LoadReferenceCreationStepResult2(boost.archive.binary_iarchive* ar, Velvilia.WavefrontBackend.ReferenceCreationStepResult* t)
    {
        LoadObjectWithSerializer((boost.archive.detail.basic_iarchive*)ar, t, (boost.archive.detail.basic_iserializer*)GetReferenceCreationStepLoaderInstance());
        return;
    }

    internal static void PrepareArchiveHookB()
    {
        return;
    }

    internal static void PrepareArchiveHookC()
    {
        return;
    }

    /// <summary>
    /// WavefrontData goes through the loader from GetWavefrontDataLoaderInstance. It is the only
    /// loader here that reports class version 2, through GetWavefrontDataVersion.
    /// </summary>
    internal static void LoadWavefrontData2(boost.archive.binary_iarchive* ar, Velvilia.WavefrontBackend.WavefrontData* t)
    {
        LoadObjectWithSerializer((boost.archive.detail.basic_iarchive*)ar, t, (boost.archive.detail.basic_iserializer*)GetWavefrontDataLoaderInstance());
        return;
    }

    internal static void PrepareArchiveHookE()
    {
        return;
    }

    internal static void PrepareArchiveHookF()
    {
        return;
    }

    /// <summary>
    /// Reference is loaded through the loader that reports class version 1 and whose finalizer
    /// calls FreeReference.
    /// </summary>
    internal static void LoadReference2(boost.archive.binary_iarchive* ar, Velvilia.WavefrontBackend.Reference* t)
    {
        LoadObjectWithSerializer((boost.archive.detail.basic_iarchive*)ar, t, (boost.archive.detail.basic_iserializer*)GetReferenceLoaderInstance());
        return;
    }

    internal static void PrepareArchiveHookH()
    {
        return;
    }

    internal static void PrepareArchiveHookI()
    {
        return;
    }

    /// <summary>
    /// Frame is loaded through the loader that reports class version 1 and whose finalizer calls
    /// FreeFrame.
    /// </summary>
    internal static void LoadFrame2(boost.archive.binary_iarchive* ar, Velvilia.WavefrontBackend.Frame* t)
    {
        LoadObjectWithSerializer((boost.archive.detail.basic_iarchive*)ar, t, (boost.archive.detail.basic_iserializer*)GetFrameLoaderInstance());
        return;
    }

    internal static void PrepareArchiveHookL()
    {
        return;
    }

    internal static void PrepareArchiveHookM()
    {
        return;
    }

    /// <summary>
    /// Output-side counterpart of InitializeSerializerCache: stores GetArchiveBaseOutSingleton's
    /// result in archiveBaseOutInstance.
    /// </summary>
    internal static void InitializeCacheDdy()
    {
        archiveBaseOutInstance = GetArchiveBaseOutSingleton();
        return;
    }

    /// <summary>
    /// Caches the tracking facet from the same getter CreateTrackingFacet uses, so
    /// trackingFacetInstance and a created facet come from one source.
    /// </summary>
    internal static void InitializeCacheDii()
    {
        trackingFacetInstance = GetTrackingFacetSingleton();
        return;
    }

    internal static void PrepareArchiveHookS()
    {
        return;
    }

    internal static void PrepareArchiveHookT()
    {
        return;
    }

    /// <summary>
    /// HyState uses the loader from GetStdHyLoaderInstance; FinalizeStdHy frees such objects with
    /// FreeStdStringVector.
    /// </summary>
    internal static void LoadStdHy(boost.archive.binary_iarchive* ar, std.HyState* t)
    {
        LoadObjectWithSerializer((boost.archive.detail.basic_iarchive*)ar, t, (boost.archive.detail.basic_iserializer*)GetStdHyLoaderInstance());
        return;
    }

    internal static void PrepareArchiveHookV2()
    {
        return;
    }

    internal static void PrepareArchiveHookW2()
    {
        return;
    }

    /// <summary>
    /// HzState uses the StdDoubleVectorArchiveHandle loader; its finalizer passes the object to
    /// FreeStdDoubleVector.
    /// </summary>
    internal static void LoadStdHz(boost.archive.binary_iarchive* ar, std.HzState* t)
    {
        LoadObjectWithSerializer((boost.archive.detail.basic_iarchive*)ar, t, (boost.archive.detail.basic_iserializer*)GetStdHzLoaderInstance());
        return;
    }

    internal static void PrepareArchiveHookY2()
    {
        return;
    }

    internal static void PrepareArchiveHookZ2()
    {
        return;
    }

    /// <summary>
    /// ChannelVector uses the loader from GetStdIaLoaderInstance, whose finalizer calls
    /// FreeStdByteVector.
    /// </summary>
    internal static void LoadStdIa(boost.archive.binary_iarchive* ar, std.ChannelVector* t)
    {
        LoadObjectWithSerializer((boost.archive.detail.basic_iarchive*)ar, t, (boost.archive.detail.basic_iserializer*)GetStdIaLoaderInstance());
        return;
    }

    internal static void PrepareArchiveHookOb()
    {
        return;
    }

    internal static void PrepareArchiveHookOc()
    {
        return;
    }

    internal static void PrepareArchiveHookOf()
    {
        return;
    }

    internal static void PrepareArchiveHookOg()
    {
        return;
    }

    /// <summary>
    /// CameraConfiguration uses GetCameraConfigLoaderInstance, the same getter CreateStdTqLoader
    /// returns. FreeStdTqAddress disposes such objects with a plain delete.
    /// </summary>
    internal static void LoadCameraConfiguration2(boost.archive.binary_iarchive* ar, Velvilia.WavefrontBackend.CameraConfiguration* t)
    {
        LoadObjectWithSerializer((boost.archive.detail.basic_iarchive*)ar, t, (boost.archive.detail.basic_iserializer*)GetCameraConfigLoaderInstance());
        return;
    }

    internal static void PrepareArchiveHookOi()
    {
        return;
    }

    internal static void PrepareArchiveHookOj()
    {
        return;
    }

    /// <summary>
    /// CameraProperties uses the loader whose finalizer skips null and otherwise calls
    /// DeleteCameraProperties.
    /// </summary>
    internal static void LoadCameraProperties2(boost.archive.binary_iarchive* ar, Velvilia.WavefrontBackend.CameraProperties* t)
    {
        LoadObjectWithSerializer((boost.archive.detail.basic_iarchive*)ar, t, (boost.archive.detail.basic_iserializer*)GetCameraPropertiesLoaderInstance());
        return;
    }

    /// <summary>
    /// Caches the class-id facet in classIdFacetInstance from the getter CreateClassIdFacet also
    /// calls.
    /// </summary>
    internal static void InitializeCacheCrl()
    {
        classIdFacetInstance = GetClassIdFacetSingleton();
        return;
    }

    /// <summary>
    /// Caches the object-id facet in objectIdFacetInstance.
    /// </summary>
    internal static void InitializeCacheDip()
    {
        objectIdFacetInstance = GetObjectIdFacetSingleton();
        return;
    }

    internal static void PrepareArchiveHookOq()
    {
        return;
    }

    /// <summary>
    /// Caches the object-reference facet in objectReferenceFacetInstance.
    /// </summary>
    internal static void InitializeCacheCnk()
    {
        objectReferenceFacetInstance = GetObjectReferenceFacetSingleton();
        return;
    }

    /// <summary>
    /// Caches the class-info facet in classInfoFacetInstance.
    /// </summary>
    internal static void InitializeCacheDem()
    {
        classInfoFacetInstance = GetClassInfoFacetSingleton();
        return;
    }

    internal static void PrepareArchiveHookOw()
    {
        return;
    }

    internal static void PrepareArchiveHookOy()
    {
        return;
    }

    internal static void PrepareArchiveHookOz()
    {
        return;
    }

    /// <summary>
    /// Caches the version facet in versionFacetInstance.
    /// </summary>
    internal static void InitializeCacheCuh()
    {
        versionFacetInstance = GetVersionFacetSingleton();
        return;
    }

    internal static void PrepareArchiveHookPd()
    {
        return;
    }

    /// <summary>
    /// ModalCircle uses the loader from GetModalCircleLoaderInstance, the same getter
    /// CreateModalCircleLoader returns.
    /// </summary>
    internal static void LoadModalCircle2(boost.archive.binary_iarchive* ar, Velvilia.WavefrontBackend.ModalCircle* t)
    {
        LoadObjectWithSerializer((boost.archive.detail.basic_iarchive*)ar, t, (boost.archive.detail.basic_iserializer*)GetModalCircleLoaderInstance());
        return;
    }

    internal static void PrepareArchiveHookPf()
    {
        return;
    }

    internal static void PrepareArchiveHookPg()
    {
        return;
    }

    /// <summary>
    /// PowerMapVector uses the loader from GetPowerMapVectorLoaderInstance, passed to
    /// LoadObjectWithSerializer the same way as the other containers.
    /// </summary>
    internal static void LoadPowerMapVector(boost.archive.binary_iarchive* ar, std.PowerMapVector* t)
    {
        LoadObjectWithSerializer((boost.archive.detail.basic_iarchive*)ar, t, (boost.archive.detail.basic_iserializer*)GetPowerMapVectorLoaderInstance());
        return;
    }

    internal static void PrepareArchiveHookPi()
    {
        return;
    }

    /// <summary>
    /// WavefrontSensor uses GetWavefrontSensorLoaderInstance; DestroyWavefrontSensor below releases
    /// such objects with delete.
    /// </summary>
    internal static void LoadWavefrontSensor2(boost.archive.binary_iarchive* ar, Velvilia.WavefrontBackend.WavefrontSensor* t)
    {
        LoadObjectWithSerializer((boost.archive.detail.basic_iarchive*)ar, t, (boost.archive.detail.basic_iserializer*)GetWavefrontSensorLoaderInstance());
        return;
    }

    /// <summary>
    /// Caches the export facet in exportFacetInstance.
    /// </summary>
    internal static void InitializeCacheCdu()
    {
        exportFacetInstance = GetExportFacetSingleton();
        return;
    }

    /// <summary>
    /// Copies a version_type as exactly 4 bytes through TransferSlotBytes, the same width as the
    /// int the version functions store. GetWavefrontDataVersion's 2, for example, fills all four
    /// bytes.
    /// </summary>
    internal static void SaveVersionType(boost.archive.ArchiveSlot* slot, boost.archive.version_type* t)
    {
        TransferSlotBytes(slot, t, 4ul);
        return;
    }

    /// <summary>
    /// object_id_type moves as 4 bytes.
    /// </summary>
    internal static void SaveObjectIdType(boost.archive.ArchiveSlot* slot, boost.archive.object_id_type* t)
    {
        TransferSlotBytes(slot, t, 4ul);
        return;
    }

    /// <summary>
    /// object_reference_type moves as 4 bytes, the same width as object ids.
    /// </summary>
    internal static void SaveObjectReferenceType(boost.archive.ArchiveSlot* slot, boost.archive.object_reference_type* t)
    {
        TransferSlotBytes(slot, t, 4ul);
        return;
    }

    /// <summary>
    /// class_id_type moves as 2 bytes, half the width of the id and version fields. A reader that
    /// took 4 here would shift every later field by 2 bytes.
    /// </summary>
    internal static void SaveClassIdType(boost.archive.ArchiveSlot* slot, boost.archive.class_id_type* t)
    {
        TransferSlotBytes(slot, t, 2ul);
        return;
    }

    /// <summary>
    /// class_id_reference_type moves as 2 bytes, matching class_id_type.
    /// </summary>
    internal static void SaveClassIdReferenceType(boost.archive.ArchiveSlot* slot, boost.archive.class_id_reference_type* t)
    {
        TransferSlotBytes(slot, t, 2ul);
        return;
    }

    /// <summary>
    /// tracking_type moves as a single byte, the narrowest field in this group.
    /// </summary>
    internal static void SaveTrackingType(boost.archive.ArchiveSlot* slot, boost.archive.tracking_type* t)
    {
        TransferSlotBytes(slot, t, 1ul);
        return;
    }

    /// <summary>
    /// Same 4-byte object_id_type transfer as SaveObjectIdType, but into an ArchiveByteSink through
    /// TransferByteSinkBytes instead of a slot.
    /// </summary>
    internal static void SaveObjectIdTypeToByteSink(boost.archive.ArchiveByteSink* sink, boost.archive.object_id_type* t)
    {
        TransferByteSinkBytes(sink, t, 4ul);
        return;
    }

    internal static void PrepareArchiveHookPv()
    {
        return;
    }

    internal static void PrepareArchiveHookPw()
    {
        return;
    }

    internal static void PrepareArchiveHookPx()
    {
        return;
    }

    internal static void PrepareArchiveHookPy()
    {
        return;
    }

    internal static void PrepareArchiveHookPz()
    {
        return;
    }

    internal static void PrepareArchiveHookQa()
    {
        return;
    }

    internal static void PrepareArchiveHookQb()
    {
        return;
    }

    internal static void PrepareArchiveHookQc()
    {
        return;
    }

    /// <summary>
    /// Skips null; otherwise calls DeleteMessagePacket with 1u. DestroyMessagePacket makes the same
    /// call after casting from void*.
    /// </summary>
    internal static void DestroyMessagePacketIfSet(Velvilia.WavefrontBackend.MessagePacket* t)
    {
        if (t != null)
        {
            DeleteMessagePacket(t, 1u);
        }
        return;
    }

    /// <summary>
    /// Returns null for any name without reading it. All the Lookup functions in this file do the
    /// same for every name.
    /// </summary>
    internal static Velvilia.WavefrontBackend.MessagePacket* LookupMessagePacketA(sbyte* name)
    {
        Velvilia.WavefrontBackend.MessagePacket* local_return_value = (null);
        return local_return_value;
    }

    internal static Velvilia.WavefrontBackend.MessagePacket* LookupMessagePacketB(sbyte* name)
    {
        Velvilia.WavefrontBackend.MessagePacket* local_return_value = (null);
        return local_return_value;
    }

    internal static Velvilia.WavefrontBackend.MessagePacket* LookupMessagePacketC(sbyte* name)
    {
        Velvilia.WavefrontBackend.MessagePacket* local_return_value = (null);
        return local_return_value;
    }

    internal static Velvilia.WavefrontBackend.MessagePacket* LookupMessagePacketD(sbyte* name)
    {
        Velvilia.WavefrontBackend.MessagePacket* local_return_value = (null);
        return local_return_value;
    }

    internal static Velvilia.WavefrontBackend.MessagePacket* LookupMessagePacketE(sbyte* name)
    {
        Velvilia.WavefrontBackend.MessagePacket* local_return_value = (null);
        return local_return_value;
    }

    /// <summary>
    /// SerializableMask lookups, A to E, each giving null.
    /// </summary>
    internal static Velvilia.WavefrontBackend.SerializableMask* LookupSerializableMaskA(sbyte* name)
    {
        Velvilia.WavefrontBackend.SerializableMask* local_return_value = (null);
        return local_return_value;
    }

    internal static Velvilia.WavefrontBackend.SerializableMask* LookupSerializableMaskB(sbyte* name)
    {
        Velvilia.WavefrontBackend.SerializableMask* local_return_value = (null);
        return local_return_value;
    }

    internal static Velvilia.WavefrontBackend.SerializableMask* LookupSerializableMaskC(sbyte* name)
    {
        Velvilia.WavefrontBackend.SerializableMask* local_return_value = (null);
        return local_return_value;
    }

    internal static Velvilia.WavefrontBackend.SerializableMask* LookupSerializableMaskD(sbyte* name)
    {
        Velvilia.WavefrontBackend.SerializableMask* local_return_value = (null);
        return local_return_value;
    }

    internal static Velvilia.WavefrontBackend.SerializableMask* LookupSerializableMaskE(sbyte* name)
    {
        Velvilia.WavefrontBackend.SerializableMask* local_return_value = (null);
        return local_return_value;
    }

    /// <summary>
    /// Five HtState lookups, all giving null. DestroyStdHt below is the disposal function for this
    /// type.
    /// </summary>
    internal static std.HtState* LookupStdHtA(sbyte* name)
    {
        std.HtState* local_return_value = (null);
        return local_return_value;
    }

    internal static std.HtState* LookupStdHtB(sbyte* name)
    {
        std.HtState* local_return_value = (null);
        return local_return_value;
    }

    internal static std.HtState* LookupStdHtC(sbyte* name)
    {
        std.HtState* local_return_value = (null);
        return local_return_value;
    }

    internal static std.HtState* LookupStdHtD(sbyte* name)
    {
        std.HtState* local_return_value = (null);
        return local_return_value;
    }

    internal static std.HtState* LookupStdHtE(sbyte* name)
    {
        std.HtState* local_return_value = (null);
        return local_return_value;
    }

    /// <summary>
    /// Releases an HtState with delete; no null test is made here.
    /// </summary>
    internal static void DestroyStdHt(std.HtState* t)
    {
        delete(t);
        return;
    }

    internal static Velvilia.WavefrontBackend.ReferenceSettings* LookupReferenceSettingsA(sbyte* name)
    {
        Velvilia.WavefrontBackend.ReferenceSettings* local_return_value = (null);
        return local_return_value;
    }

    internal static Velvilia.WavefrontBackend.ReferenceSettings* LookupReferenceSettingsB(sbyte* name)
    {
        Velvilia.WavefrontBackend.ReferenceSettings* local_return_value = (null);
        return local_return_value;
    }

    internal static Velvilia.WavefrontBackend.ReferenceSettings* LookupReferenceSettingsC(sbyte* name)
    {
        Velvilia.WavefrontBackend.ReferenceSettings* local_return_value = (null);
        return local_return_value;
    }

    internal static Velvilia.WavefrontBackend.ReferenceSettings* LookupReferenceSettingsD(sbyte* name)
    {
        Velvilia.WavefrontBackend.ReferenceSettings* local_return_value = (null);
        return local_return_value;
    }

    internal static Velvilia.WavefrontBackend.ReferenceSettings* LookupReferenceSettingsE(sbyte* name)
    {
        Velvilia.WavefrontBackend.ReferenceSettings* local_return_value = (null);
        return local_return_value;
    }

    /// <summary>
    /// HuState lookups, A to E, each giving null; DestroyStdHu disposes of this type.
    /// </summary>
    internal static std.HuState* LookupStdHuA(sbyte* name)
    {
        std.HuState* local_return_value = (null);
        return local_return_value;
    }

    internal static std.HuState* LookupStdHuB(sbyte* name)
    {
        std.HuState* local_return_value = (null);
        return local_return_value;
    }

    internal static std.HuState* LookupStdHuC(sbyte* name)
    {
        std.HuState* local_return_value = (null);
        return local_return_value;
    }

    internal static std.HuState* LookupStdHuD(sbyte* name)
    {
        std.HuState* local_return_value = (null);
        return local_return_value;
    }

    internal static std.HuState* LookupStdHuE(sbyte* name)
    {
        std.HuState* local_return_value = (null);
        return local_return_value;
    }

    /// <summary>
    /// Deletes an HuState directly, as DestroyStdHt does for HtState.
    /// </summary>
    internal static void DestroyStdHu(std.HuState* t)
    {
        delete(t);
        return;
    }

    /// <summary>
    /// HvState lookups, A to E, all giving null.
    /// </summary>
    internal static std.HvState* LookupStdHvA(sbyte* name)
    {
        std.HvState* local_return_value = (null);
        return local_return_value;
    }

    internal static std.HvState* LookupStdHvB(sbyte* name)
    {
        std.HvState* local_return_value = (null);
        return local_return_value;
    }

    internal static std.HvState* LookupStdHvC(sbyte* name)
    {
        std.HvState* local_return_value = (null);
        return local_return_value;
    }

    internal static std.HvState* LookupStdHvD(sbyte* name)
    {
        std.HvState* local_return_value = (null);
        return local_return_value;
    }

    internal static std.HvState* LookupStdHvE(sbyte* name)
    {
        std.HvState* local_return_value = (null);
        return local_return_value;
    }

    /// <summary>
    /// Deletes an HvState directly.
    /// </summary>
    internal static void DestroyStdHv(std.HvState* t)
    {
        delete(t);
        return;
    }

    /// <summary>
    /// HwState lookups, A to E, all giving null.
    /// </summary>
    internal static std.HwState* LookupStdHwA(sbyte* name)
    {
        std.HwState* local_return_value = (null);
        return local_return_value;
    }

    internal static std.HwState* LookupStdHwB(sbyte* name)
    {
        std.HwState* local_return_value = (null);
        return local_return_value;
    }

    internal static std.HwState* LookupStdHwC(sbyte* name)
    {
        std.HwState* local_return_value = (null);
        return local_return_value;
    }

    internal static std.HwState* LookupStdHwD(sbyte* name)
    {
        std.HwState* local_return_value = (null);
        return local_return_value;
    }

    internal static std.HwState* LookupStdHwE(sbyte* name)
    {
        std.HwState* local_return_value = (null);
        return local_return_value;
    }

    /// <summary>
    /// Deletes an HwState directly.
    /// </summary>
    internal static void DestroyStdHw(std.HwState* t)
    {
        delete(t);
        return;
    }

    /// <summary>
    /// ModalCircle lookups, A to E, each giving null whatever the name.
    /// </summary>
    internal static Velvilia.WavefrontBackend.ModalCircle* LookupModalCircleA(sbyte* name)
    {
        Velvilia.WavefrontBackend.ModalCircle* local_return_value = (null);
        return local_return_value;
    }

    internal static Velvilia.WavefrontBackend.ModalCircle* LookupModalCircleB(sbyte* name)
    {
        Velvilia.WavefrontBackend.ModalCircle* local_return_value = (null);
        return local_return_value;
    }

    internal static Velvilia.WavefrontBackend.ModalCircle* LookupModalCircleC(sbyte* name)
    {
        Velvilia.WavefrontBackend.ModalCircle* local_return_value = (null);
        return local_return_value;
    }

    internal static Velvilia.WavefrontBackend.ModalCircle* LookupModalCircleD(sbyte* name)
    {
        Velvilia.WavefrontBackend.ModalCircle* local_return_value = (null);
        return local_return_value;
    }

    internal static Velvilia.WavefrontBackend.ModalCircle* LookupModalCircleE(sbyte* name)
    {
        Velvilia.WavefrontBackend.ModalCircle* local_return_value = (null);
        return local_return_value;
    }

    /// <summary>
    /// Deletes a ModalCircle directly, without a null test.
    /// </summary>
    internal static void DestroyModalCircle(Velvilia.WavefrontBackend.ModalCircle* t)
    {
        delete(t);
        return;
    }

    /// <summary>
    /// WavefrontSensor lookups, A to E, each giving null.
    /// </summary>
    internal static Velvilia.WavefrontBackend.WavefrontSensor* LookupWavefrontSensorA(sbyte* name)
    {
        Velvilia.WavefrontBackend.WavefrontSensor* local_return_value = (null);
        return local_return_value;
    }

    internal static Velvilia.WavefrontBackend.WavefrontSensor* LookupWavefrontSensorB(sbyte* name)
    {
        Velvilia.WavefrontBackend.WavefrontSensor* local_return_value = (null);
        return local_return_value;
    }

    internal static Velvilia.WavefrontBackend.WavefrontSensor* LookupWavefrontSensorC(sbyte* name)
    {
        Velvilia.WavefrontBackend.WavefrontSensor* local_return_value = (null);
        return local_return_value;
    }

    internal static Velvilia.WavefrontBackend.WavefrontSensor* LookupWavefrontSensorD(sbyte* name)
    {
        Velvilia.WavefrontBackend.WavefrontSensor* local_return_value = (null);
        return local_return_value;
    }

    internal static Velvilia.WavefrontBackend.WavefrontSensor* LookupWavefrontSensorE(sbyte* name)
    {
        Velvilia.WavefrontBackend.WavefrontSensor* local_return_value = (null);
        return local_return_value;
    }

    /// <summary>
    /// Deletes a WavefrontSensor directly.
    /// </summary>
    internal static void DestroyWavefrontSensor(Velvilia.WavefrontBackend.WavefrontSensor* t)
    {
        delete(t);
        return;
    }

    /// <summary>
    /// Nine name-key functions, A through I, each returning null and taking no input.
    /// </summary>
    internal static sbyte* NullNameKeyA()
    {
        return null;
    }

    internal static sbyte* NullNameKeyB()
    {
        return null;
    }

    internal static sbyte* NullNameKeyC()
    {
        return null;
    }

    internal static sbyte* NullNameKeyD()
    {
        return null;
    }

    internal static sbyte* NullNameKeyE()
    {
        return null;
    }

    internal static sbyte* NullNameKeyF()
    {
        return null;
    }

    internal static sbyte* NullNameKeyG()
    {
        return null;
    }

    internal static sbyte* NullNameKeyH()
    {
        return null;
    }

    internal static sbyte* NullNameKeyI()
    {
        return null;
    }

    /// <summary>
    /// Forwards GetSzLoaderInstance, the loader LoadStdHx passes for HxState.
    /// </summary>
    internal static boost.archive.detail.LoaderSz* CreateSzLoader()
    {
        return GetSzLoaderInstance();
    }

    /// <summary>
    /// Frees the HxState at address with FreeStdString; loader is not read. This is the disposal
    /// that pairs with LoadStdHx.
    /// </summary>
    internal static void FinalizeStdHx(boost.archive.detail.LoaderSz* loader, void* address)
    {
        FreeStdString((std.HxState*)address);
        return;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ShouldTrackSz(boost.archive.detail.LoaderSz* loader)
    {
        return true;
    }

    /// <summary>
    /// Version 0 for the Sz loader, same four-byte write as the facets.
    /// </summary>
    internal static boost.archive.version_type* GetSzVersion(boost.archive.detail.LoaderSz* loader, boost.archive.version_type* version)
    {
        *(int*)version = 0;
        return version;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ShouldNotTrackSz(boost.archive.detail.LoaderSz* loader)
    {
        return false;
    }

    /// <summary>
    /// Forwards the loader that LoadReferenceCreationStepResult2 also passes.
    /// </summary>
    internal static boost.archive.detail.ReferenceCreationStepLoader* CreateReferenceCreationStepLoader()
    {
        return GetReferenceCreationStepLoaderInstance();
    }

    /// <summary>
    /// Frees the object at address as a ReferenceCreationStepResult through
    /// FreeReferenceCreationStepResult.
    /// </summary>
    internal static void FinalizeReferenceCreationStepResult(boost.archive.detail.ReferenceCreationStepLoader* loader, void* address)
    {
        FreeReferenceCreationStepResult((Velvilia.WavefrontBackend.ReferenceCreationStepResult*)address);
        return;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ShouldTrackReferenceCreationStep(boost.archive.detail.ReferenceCreationStepLoader* loader)
    {
        return true;
    }

    /// <summary>
    /// Version 0 for ReferenceCreationStepResult.
    /// </summary>
    internal static boost.archive.version_type* GetReferenceCreationStepVersion(boost.archive.detail.ReferenceCreationStepLoader* loader, boost.archive.version_type* version)
    {
        *(int*)version = 0;
        return version;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ShouldNotTrackReferenceCreationStep(boost.archive.detail.ReferenceCreationStepLoader* loader)
    {
        return false;
    }

    /// <summary>
    /// Forwards the WavefrontData loader, the one LoadWavefrontData2 passes.
    /// </summary>
    internal static boost.archive.detail.DataArchiveHandle* CreateWavefrontDataLoader()
    {
        return GetWavefrontDataLoaderInstance();
    }

    /// <summary>
    /// Casts address to WavefrontData and frees it with FreeWavefrontData; no null test is made.
    /// </summary>
    internal static void FinalizeWavefrontData(boost.archive.detail.DataArchiveHandle* loader, void* address)
    {
        FreeWavefrontData((Velvilia.WavefrontBackend.WavefrontData*)address);
        return;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ShouldTrackWavefrontData(boost.archive.detail.DataArchiveHandle* loader)
    {
        return true;
    }

    /// <summary>
    /// Reports class version 2: the int at version becomes 2 and the pointer comes back. It is the
    /// only loader here with 2, against 1 for Reference and Frame and 0 for the rest, so changing
    /// it affects only WavefrontData.
    /// </summary>
    internal static boost.archive.version_type* GetWavefrontDataVersion(boost.archive.detail.DataArchiveHandle* loader, boost.archive.version_type* version)
    {
        *(int*)version = 2;
        return version;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ShouldNotTrackWavefrontData(boost.archive.detail.DataArchiveHandle* loader)
    {
        return false;
    }

    /// <summary>
    /// Forwards the Reference loader that LoadReference2 passes.
    /// </summary>
    internal static boost.archive.detail.ReferenceLinkArchiveHandle* CreateReferenceLoader()
    {
        return GetReferenceLoaderInstance();
    }

    /// <summary>
    /// Frees a Reference with FreeReference.
    /// </summary>
    internal static void FinalizeReference(boost.archive.detail.ReferenceLinkArchiveHandle* loader, void* address)
    {
        FreeReference((Velvilia.WavefrontBackend.Reference*)address);
        return;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ShouldTrackReference(boost.archive.detail.ReferenceLinkArchiveHandle* loader)
    {
        return true;
    }

    /// <summary>
    /// Reports class version 1: the four bytes at version hold 1 afterwards.
    /// </summary>
    internal static boost.archive.version_type* GetReferenceVersion(boost.archive.detail.ReferenceLinkArchiveHandle* loader, boost.archive.version_type* version)
    {
        *(int*)version = 1;
        return version;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ShouldNotTrackReference(boost.archive.detail.ReferenceLinkArchiveHandle* loader)
    {
        return false;
    }

    /// <summary>
    /// Forwards the Frame loader that LoadFrame2 passes.
    /// </summary>
    internal static boost.archive.detail.FrameArchiveHandle* CreateFrameLoader()
    {
        return GetFrameLoaderInstance();
    }

    /// <summary>
    /// Frees a Frame with FreeFrame.
    /// </summary>
    internal static void FinalizeFrame(boost.archive.detail.FrameArchiveHandle* loader, void* address)
    {
        FreeFrame((Velvilia.WavefrontBackend.Frame*)address);
        return;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ShouldTrackFrame(boost.archive.detail.FrameArchiveHandle* loader)
    {
        return true;
    }

    /// <summary>
    /// Reports class version 1, the same as Reference.
    /// </summary>
    internal static boost.archive.version_type* GetFrameVersion(boost.archive.detail.FrameArchiveHandle* loader, boost.archive.version_type* version)
    {
        *(int*)version = 1;
        return version;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ShouldNotTrackFrame(boost.archive.detail.FrameArchiveHandle* loader)
    {
        return false;
    }

    /// <summary>
    /// Forwards the HyState loader used by LoadStdHy.
    /// </summary>
    internal static boost.archive.detail.StdHyLoader* CreateStdHyLoader()
    {
        return GetStdHyLoaderInstance();
    }

    /// <summary>
    /// Frees an HyState with FreeStdStringVector.
    /// </summary>
    internal static void FinalizeStdHy(boost.archive.detail.StdHyLoader* loader, void* address)
    {
        FreeStdStringVector((std.HyState*)address);
        return;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ShouldTrackStdHy(boost.archive.detail.StdHyLoader* loader)
    {
        return true;
    }

    internal static boost.archive.version_type* GetStdHyVersion(boost.archive.detail.StdHyLoader* loader, boost.archive.version_type* version)
    {
        *(int*)version = 0;
        return version;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ShouldNotTrackStdHy(boost.archive.detail.StdHyLoader* loader)
    {
        return false;
    }

    /// <summary>
    /// Forwards the HzState loader used by LoadStdHz.
    /// </summary>
    internal static boost.archive.detail.StdDoubleVectorArchiveHandle* CreateStdHzLoader()
    {
        return GetStdHzLoaderInstance();
    }

    /// <summary>
    /// Frees an HzState with FreeStdDoubleVector.
    /// </summary>
    internal static void FinalizeStdHz(boost.archive.detail.StdDoubleVectorArchiveHandle* loader, void* address)
    {
        FreeStdDoubleVector((std.HzState*)address);
        return;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ShouldTrackStdHz(boost.archive.detail.StdDoubleVectorArchiveHandle* loader)
    {
        return true;
    }

    internal static boost.archive.version_type* GetStdHzVersion(boost.archive.detail.StdDoubleVectorArchiveHandle* loader, boost.archive.version_type* version)
    {
        *(int*)version = 0;
        return version;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ShouldNotTrackStdHz(boost.archive.detail.StdDoubleVectorArchiveHandle* loader)
    {
        return false;
    }

    /// <summary>
    /// Forwards the ChannelVector loader used by LoadStdIa.
    /// </summary>
    internal static boost.archive.detail.StdByteVectorArchiveHandle* CreateStdIaLoader()
    {
        return GetStdIaLoaderInstance();
    }

    /// <summary>
    /// Frees a ChannelVector with FreeStdByteVector.
    /// </summary>
    internal static void FinalizeStdIa(boost.archive.detail.StdByteVectorArchiveHandle* loader, void* address)
    {
        FreeStdByteVector((std.ChannelVector*)address);
        return;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ShouldTrackStdIa(boost.archive.detail.StdByteVectorArchiveHandle* loader)
    {
        return true;
    }

    internal static boost.archive.version_type* GetStdIaVersion(boost.archive.detail.StdByteVectorArchiveHandle* loader, boost.archive.version_type* version)
    {
        *(int*)version = 0;
        return version;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ShouldNotTrackStdIa(boost.archive.detail.StdByteVectorArchiveHandle* loader)
    {
        return false;
    }

    /// <summary>
    /// Returns the camera-configuration loader, the same getter LoadCameraConfiguration2 uses,
    /// although this function's name carries StdTq.
    /// </summary>
    internal static boost.archive.detail.CameraConfigArchiveHandle* CreateStdTqLoader()
    {
        return GetCameraConfigLoaderInstance();
    }

    /// <summary>
    /// Disposes of the object with a plain delete of the untyped address, unlike the typed Free
    /// calls of the other loaders.
    /// </summary>
    internal static void FreeStdTqAddress(boost.archive.detail.CameraConfigArchiveHandle* loader, void* address)
    {
        delete(address);
        return;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ShouldTrackStdTq(boost.archive.detail.CameraConfigArchiveHandle* loader)
    {
        return true;
    }

    /// <summary>
    /// Version 0 for the camera-configuration loader.
    /// </summary>
    internal static boost.archive.version_type* GetStdTqVersion(boost.archive.detail.CameraConfigArchiveHandle* loader, boost.archive.version_type* version)
    {
        *(int*)version = 0;
        return version;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ShouldNotTrackStdTq(boost.archive.detail.CameraConfigArchiveHandle* loader)
    {
        return false;
    }

    /// <summary>
    /// Forwards the CameraProperties loader used by LoadCameraProperties2.
    /// </summary>
    internal static boost.archive.detail.CameraPropertiesArchiveHandle* CreateCameraPropertiesLoader()
    {
        return GetCameraPropertiesLoaderInstance();
    }

    /// <summary>
    /// Skips a null address. Otherwise it casts the address to CameraProperties and calls
    /// DeleteCameraProperties with 1u, the same pattern DestroyMessagePacket uses for
    /// MessagePacket.
    /// </summary>
    internal static void FinalizeCameraProperties(boost.archive.detail.CameraPropertiesArchiveHandle* loader, void* address)
    {
        if (address != null)
        {
            DeleteCameraProperties((Velvilia.WavefrontBackend.CameraProperties*)address, 1u);
        }
        return;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ShouldTrackCameraProperties(boost.archive.detail.CameraPropertiesArchiveHandle* loader)
    {
        return true;
    }

    /// <summary>
    /// Version 0 for CameraProperties.
    /// </summary>
    internal static boost.archive.version_type* GetCameraPropertiesVersion(boost.archive.detail.CameraPropertiesArchiveHandle* loader, boost.archive.version_type* version)
    {
        *(int*)version = 0;
        return version;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ShouldNotTrackCameraProperties(boost.archive.detail.CameraPropertiesArchiveHandle* loader)
    {
        return false;
    }

    /// <summary>
    /// Returns the ModalCircle loader from GetModalCircleLoaderInstance, the same getter
    /// LoadModalCircle2 passes to LoadObjectWithSerializer.
    /// </summary>
    internal static boost.archive.detail.ModalCircleLoader* CreateModalCircleLoader()
    {
        return GetModalCircleLoaderInstance();
    }
}
