/*
 * Static helpers connecting Boost.Serialization binary archives to native objects held by raw
 * pointer. Load hooks take a generic basic_iarchive and an untyped element address, cast both to
 * the concrete archive and element type, and forward to a shared loader routine. Save hooks do the
 * same with a binary_oarchive and a typed object. Create and Free hooks hand out handles and tear
 * elements down, where most Free paths run a type-specific cleanup call before delete. Primitive
 * writers push a fixed byte count per scalar type, and many stubs return null, a constant or their
 * argument. Initialize methods store factory results in static fields of this partial class.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
 /// <summary>
 /// Has no managed body: PreserveSig together with Unmanaged marks it as implemented in native
 /// code. SuppressUnmanagedCodeSecurity skips the code-access security stack walk on each call, on
 /// runtimes that perform one. Both the sink and the buffer base are passed as raw pointers.
 /// </summary>
 [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
 [SuppressUnmanagedCodeSecurity]
 internal static extern unsafe void InitializeArchiveHandle(global::boost.archive.ArchiveByteSink*  @this, global::std.BufferBase*  t);

 /// <summary>
 /// Frees a modal-circle element by passing its address straight to delete. No type-specific
 /// cleanup call runs first, which differs from FreePowerMapVectorBuffer below.
 /// </summary>
 internal static unsafe void FreeModalCircleBuffer(global::boost.archive.detail.ModalCircleLoader*  a, void*  address)
 {
  delete(address);
 }

 /// <summary>
 /// Constant answer for the modal-circle loader: it reports owning what it creates, whatever a
 /// points to.
 /// </summary>
 [return: MarshalAs(UnmanagedType.U1)]
 internal static unsafe bool IsModalCircleOwning(global::boost.archive.detail.ModalCircleLoader*  a)
 {
  return true;
 }

 /// <summary>
 /// Writes an int 0 into the first four bytes of b and returns the same pointer, so the caller can
 /// use the result directly. Those bytes are overwritten whatever they held before.
 /// </summary>
 internal static unsafe global::boost.archive.version_type*  ResetModalCircleVersion(global::boost.archive.detail.ModalCircleLoader*  a, global::boost.archive.version_type*  b)
 {
  *(int*)b = 0;
  return b;
 }

 /// <summary>
 /// Constant false for this loader, independent of a.
 /// </summary>
 [return: MarshalAs(UnmanagedType.U1)]
 internal static unsafe bool IsModalCircleTemporary(global::boost.archive.detail.ModalCircleLoader*  a)
 {
  return false;
 }

 /// <summary>
 /// Returns oya(), the same factory InitializeDeb stores into deb. This method does not read deb;
 /// it calls oya() again on every call.
 /// </summary>
 internal static unsafe global::boost.archive.detail.PowerMapVectorArchiveHandle*  CreatePowerMapVectorArchiveHandle()
 {
  return oya();
 }

 /// <summary>
 /// Routes through FreePowerMapVector, which skips a null address and otherwise runs mtc before
 /// delete.
 /// </summary>
 internal static unsafe void FreePowerMapVectorBuffer(global::boost.archive.detail.PowerMapVectorArchiveHandle*  a, void*  address)
 {
  FreePowerMapVector((global::std.PowerMapVector*)address);
 }

 [return: MarshalAs(UnmanagedType.U1)]
 internal static unsafe bool IsPowerMapVectorOwning(global::boost.archive.detail.PowerMapVectorArchiveHandle*  a)
 {
  return true;
 }

 /// <summary>
 /// Same zeroing as ResetModalCircleVersion: an int 0 goes into the first four bytes of b, and b
 /// comes back.
 /// </summary>
 internal static unsafe global::boost.archive.version_type*  ResetPowerMapVectorVersion(global::boost.archive.detail.PowerMapVectorArchiveHandle*  a, global::boost.archive.version_type*  b)
 {
  *(int*)b = 0;
  return b;
 }

 [return: MarshalAs(UnmanagedType.U1)]
 internal static unsafe bool IsPowerMapVectorTemporary(global::boost.archive.detail.PowerMapVectorArchiveHandle*  a)
 {
  return false;
 }

 /// <summary>
 /// Returns oyb(), the factory InitializeDer also uses to fill der; der itself is not read here.
 /// </summary>
 internal static unsafe global::boost.archive.detail.WavefrontSensorArchiveHandle*  CreateWavefrontSensorArchiveHandle()
 {
  return oyb();
 }

 /// <summary>
 /// Bare delete with no null check and no cleanup call in this method, matching
 /// FreeModalCircleBuffer.
 /// </summary>
 internal static unsafe void FreeWavefrontSensorBuffer(global::boost.archive.detail.WavefrontSensorArchiveHandle*  a, void*  address)
 {
  delete(address);
 }

 [return: MarshalAs(UnmanagedType.U1)]
 internal static unsafe bool IsWavefrontSensorOwning(global::boost.archive.detail.WavefrontSensorArchiveHandle*  a)
 {
  return true;
 }

 /// <summary>
 /// Zeroes the first four bytes of b as an int and returns b, like the other Reset hooks.
 /// </summary>
 internal static unsafe global::boost.archive.version_type*  ResetWavefrontSensorVersion(global::boost.archive.detail.WavefrontSensorArchiveHandle*  a, global::boost.archive.version_type*  b)
 {
  *(int*)b = 0;
  return b;
 }

 [return: MarshalAs(UnmanagedType.U1)]
 internal static unsafe bool IsWavefrontSensorTemporary(global::boost.archive.detail.WavefrontSensorArchiveHandle*  a)
 {
  return false;
 }

 /// <summary>
 /// NullTextA through NullTextI take no arguments and each return a null sbyte pointer, so any
 /// caller that reads, prints or compares the result must handle null.
 /// </summary>
 internal static unsafe sbyte*  NullTextA()
 {
  return null;
 }

 internal static unsafe sbyte*  NullTextB()
 {
  return null;
 }

 internal static unsafe sbyte*  NullTextC()
 {
  return null;
 }

 internal static unsafe sbyte*  NullTextD()
 {
  return null;
 }

 internal static unsafe sbyte*  NullTextE()
 {
  return null;
 }

 internal static unsafe sbyte*  NullTextF()
 {
  return null;
 }

 internal static unsafe sbyte*  NullTextG()
 {
  return null;
 }

 internal static unsafe sbyte*  NullTextH()
 {
  return null;
 }

 internal static unsafe sbyte*  NullTextI()
 {
  return null;
 }

 /// <summary>
 /// The archive-loader release hooks all have empty bodies. Loader objects are not freed or changed
 /// through any of them.
 /// </summary>
 internal static unsafe void ReleaseStringArchive(global::boost.archive.detail.LoaderSz*  A_0)
 {
 }

 internal static unsafe void ReleaseReferenceStepArchive(global::boost.archive.detail.ReferenceCreationStepLoader*  A_0)
 {
 }

 internal static unsafe void ReleaseDataArchive(global::boost.archive.detail.DataArchiveHandle*  A_0)
 {
 }

 internal static unsafe void ReleaseReferenceLinkArchive(global::boost.archive.detail.ReferenceLinkArchiveHandle*  A_0)
 {
 }

 internal static unsafe void ReleaseFrameArchive(global::boost.archive.detail.FrameArchiveHandle*  A_0)
 {
 }

 internal static unsafe void ReleaseStdStringVectorArchive(global::boost.archive.detail.StdHyLoader*  A_0)
 {
 }

 internal static unsafe void ReleaseStdDoubleVectorArchive(global::boost.archive.detail.StdDoubleVectorArchiveHandle*  A_0)
 {
 }

 internal static unsafe void ReleaseStdByteVectorArchive(global::boost.archive.detail.StdByteVectorArchiveHandle*  A_0)
 {
 }

 internal static unsafe void ReleaseCameraConfigArchive(global::boost.archive.detail.CameraConfigArchiveHandle*  A_0)
 {
 }

 internal static unsafe void ReleaseCameraPropertiesArchive(global::boost.archive.detail.CameraPropertiesArchiveHandle*  A_0)
 {
 }

 internal static unsafe void ReleaseModalCircleArchive(global::boost.archive.detail.ModalCircleLoader*  A_0)
 {
 }

 internal static unsafe void ReleasePowerMapVectorArchive(global::boost.archive.detail.PowerMapVectorArchiveHandle*  A_0)
 {
 }

 internal static unsafe void ReleaseWavefrontSensorArchive(global::boost.archive.detail.WavefrontSensorArchiveHandle*  A_0)
 {
 }

 /// <summary>
 /// Returns pby(). Each Create*Handle method that follows delegates the same way to its own factory
 /// call, pbz through pci.
 /// </summary>
 internal static unsafe global::boost.serialization.StringHandle*  CreateStringHandle()
 {
  return pby();
 }

 /// <summary>
 /// Casts the untyped element address to the string state type and frees it through FreeStdString,
 /// which returns early on null.
 /// </summary>
 internal static unsafe void FreeStringHandle(global::boost.serialization.StringHandle*  a, void*  p)
 {
  FreeStdString((global::std.HxState*)p);
 }

 /// <summary>
 /// Result comes straight from pbz().
 /// </summary>
 internal static unsafe global::boost.serialization.ReferenceStepResultHandle*  CreateReferenceStepResultHandle()
 {
  return pbz();
 }

 /// <summary>
 /// p is reinterpreted as a ReferenceCreationStepResult and sent to
 /// FreeReferenceCreationStepResult; the cast does no check, so p must really hold that type.
 /// </summary>
 internal static unsafe void FreeReferenceStepResultHandle(global::boost.serialization.ReferenceStepResultHandle*  a, void*  p)
 {
  FreeReferenceCreationStepResult((global::Velvilia.WavefrontBackend.ReferenceCreationStepResult*)p);
 }

 internal static unsafe global::boost.serialization.WavefrontDataHandle*  CreateWavefrontDataHandle()
 {
  return pca();
 }

 /// <summary>
 /// Frees through FreeWavefrontData: null is skipped, otherwise mmy runs and then delete.
 /// </summary>
 internal static unsafe void FreeWavefrontDataHandle(global::boost.serialization.WavefrontDataHandle*  a, void*  p)
 {
  FreeWavefrontData((global::Velvilia.WavefrontBackend.WavefrontData*)p);
 }

 internal static unsafe global::boost.serialization.ReferenceHandle*  CreateReferenceHandle()
 {
  return pcb();
 }

 /// <summary>
 /// Frees through FreeReference, which runs mnc before delete on a non-null pointer.
 /// </summary>
 internal static unsafe void FreeReferenceHandle(global::boost.serialization.ReferenceHandle*  a, void*  p)
 {
  FreeReference((global::Velvilia.WavefrontBackend.Reference*)p);
 }

 internal static unsafe global::boost.serialization.FrameHandle*  CreateFrameHandle()
 {
  return pcc();
 }

 /// <summary>
 /// Frees through FreeFrame, which runs mbq on the header view of the frame before delete.
 /// </summary>
 internal static unsafe void FreeFrameHandle(global::boost.serialization.FrameHandle*  a, void*  p)
 {
  FreeFrame((global::Velvilia.WavefrontBackend.Frame*)p);
 }

 internal static unsafe global::boost.serialization.StdStringVectorHandle*  CreateStdStringVectorHandle()
 {
  return pcd();
 }

 internal static unsafe void FreeStdStringVectorHandle(global::boost.serialization.StdStringVectorHandle*  a, void*  p)
 {
  // Frees through FreeStdStringVector, which runs mts before delete.
  FreeStdStringVector((global::std.HyState*)p);
 }

 internal static unsafe global::boost.serialization.StdDoubleVectorHandle*  CreateStdDoubleVectorHandle()
 {
  return pce();
 }

 internal static unsafe void FreeStdDoubleVectorHandle(global::boost.serialization.StdDoubleVectorHandle*  a, void*  p)
 {
  // Frees through FreeStdDoubleVector, which runs mtz before delete.
  FreeStdDoubleVector((global::std.HzState*)p);
 }

 internal static unsafe global::boost.serialization.StdByteVectorHandle*  CreateStdByteVectorHandle()
 {
  return pcf();
 }

 internal static unsafe void FreeStdByteVectorHandle(global::boost.serialization.StdByteVectorHandle*  a, void*  p)
 {
  // Frees through FreeStdByteVector, which runs mug before delete.
  FreeStdByteVector((global::std.ChannelVector*)p);
 }

 internal static unsafe global::boost.serialization.PointerHandle*  CreatePointerHandle()
 {
  return pcg();
 }

 /// <summary>
 /// Pointer handles free with bare delete, so whatever p points to gets no type-specific cleanup
 /// here.
 /// </summary>
 internal static unsafe void FreePointerHandle(global::boost.serialization.PointerHandle*  a, void*  p)
 {
  delete(p);
 }

 internal static unsafe global::boost.serialization.CameraPropertiesHandle*  CreateCameraPropertiesHandle()
 {
  return pch();
 }

 /// <summary>
 /// Null is skipped, then DeleteCameraProperties gets the pointer and flag 1u. This repeats the
 /// body of FreeCameraProperties inline rather than calling it.
 /// </summary>
 internal static unsafe void FreeCameraPropertiesHandle(global::boost.serialization.CameraPropertiesHandle*  a, void*  p)
 {
  if(p != null)
  {
   DeleteCameraProperties((global::Velvilia.WavefrontBackend.CameraProperties*)p, 1u);
  }
 }

 internal static unsafe global::boost.serialization.PowerMapVectorHandle*  CreatePowerMapVectorHandle()
 {
  return pci();
 }

 internal static unsafe void FreePowerMapVectorHandle(global::boost.serialization.PowerMapVectorHandle*  a, void*  p)
 {
  // Same path as FreePowerMapVectorBuffer: null-checked, mtc, then delete.
  FreePowerMapVector((global::std.PowerMapVector*)p);
 }

 /// <summary>
 /// Release hooks for the serialization handles have empty bodies. Releasing a handle affects
 /// neither the handle nor any element its Free hook deletes.
 /// </summary>
 internal static unsafe void ReleaseStringHandle(global::boost.serialization.StringHandle*  A_0)
 {
 }

 internal static unsafe void ReleaseReferenceStepResultHandle(global::boost.serialization.ReferenceStepResultHandle*  A_0)
 {
 }

 internal static unsafe void ReleaseWavefrontDataHandle(global::boost.serialization.WavefrontDataHandle*  A_0)
 {
 }

 internal static unsafe void ReleaseReferenceHandle(global::boost.serialization.ReferenceHandle*  A_0)
 {
 }

 internal static unsafe void ReleaseFrameHandle(global::boost.serialization.FrameHandle*  A_0)
 {
 }

 internal static unsafe void ReleaseStdStringVectorHandle(global::boost.serialization.StdStringVectorHandle*  A_0)
 {
 }

 internal static unsafe void ReleaseStdDoubleVectorHandle(global::boost.serialization.StdDoubleVectorHandle*  A_0)
 {
 }

 internal static unsafe void ReleaseStdByteVectorHandle(global::boost.serialization.StdByteVectorHandle*  A_0)
 {
 }

 internal static unsafe void ReleasePointerHandle(global::boost.serialization.PointerHandle*  A_0)
 {
 }

 internal static unsafe void ReleaseCameraPropertiesHandle(global::boost.serialization.CameraPropertiesHandle*  A_0)
 {
 }

 internal static unsafe void ReleasePowerMapVectorHandle(global::boost.serialization.PowerMapVectorHandle*  A_0)
 {
 }

 /// <summary>
 /// Retain returns its argument unchanged and the matching Release does nothing, so these handles
 /// carry no count, and any retain/release pairing leaves state as it was. The same pair repeats
 /// for list, map, set, pair, optional, tuple, array, queue, stack and deque handles.
 /// </summary>
 internal static unsafe global::boost.serialization.ScalarHandle*  RetainScalarHandle(global::boost.serialization.ScalarHandle*  a)
 {
  return a;
 }

 internal static unsafe void ReleaseScalarHandle(global::boost.serialization.ScalarHandle*  a)
 {
 }

 internal static unsafe global::boost.serialization.ListHandle*  RetainListHandle(global::boost.serialization.ListHandle*  a)
 {
  return a;
 }

 internal static unsafe void ReleaseListHandle(global::boost.serialization.ListHandle*  a)
 {
 }

 internal static unsafe global::boost.serialization.MapHandle*  RetainMapHandle(global::boost.serialization.MapHandle*  a)
 {
  return a;
 }

 internal static unsafe void ReleaseMapHandle(global::boost.serialization.MapHandle*  a)
 {
 }

 internal static unsafe global::boost.serialization.SetHandle*  RetainSetHandle(global::boost.serialization.SetHandle*  a)
 {
  return a;
 }

 internal static unsafe void ReleaseSetHandle(global::boost.serialization.SetHandle*  a)
 {
 }

 internal static unsafe global::boost.serialization.PairHandle*  RetainPairHandle(global::boost.serialization.PairHandle*  a)
 {
  return a;
 }

 internal static unsafe void ReleasePairHandle(global::boost.serialization.PairHandle*  a)
 {
 }

 internal static unsafe global::boost.serialization.OptionalHandle*  RetainOptionalHandle(global::boost.serialization.OptionalHandle*  a)
 {
  return a;
 }

 internal static unsafe void ReleaseOptionalHandle(global::boost.serialization.OptionalHandle*  a)
 {
 }

 internal static unsafe global::boost.serialization.TupleHandle*  RetainTupleHandle(global::boost.serialization.TupleHandle*  a)
 {
  return a;
 }

 internal static unsafe void ReleaseTupleHandle(global::boost.serialization.TupleHandle*  a)
 {
 }

 internal static unsafe global::boost.serialization.ArrayHandle*  RetainArrayHandle(global::boost.serialization.ArrayHandle*  a)
 {
  return a;
 }

 internal static unsafe void ReleaseArrayHandle(global::boost.serialization.ArrayHandle*  a)
 {
 }

 internal static unsafe global::boost.serialization.QueueHandle*  RetainQueueHandle(global::boost.serialization.QueueHandle*  a)
 {
  return a;
 }

 internal static unsafe void ReleaseQueueHandle(global::boost.serialization.QueueHandle*  a)
 {
 }

 internal static unsafe global::boost.serialization.StackHandle*  RetainStackHandle(global::boost.serialization.StackHandle*  a)
 {
  return a;
 }

 internal static unsafe void ReleaseStackHandle(global::boost.serialization.StackHandle*  a)
 {
 }

 internal static unsafe global::boost.serialization.DequeHandle*  RetainDequeHandle(global::boost.serialization.DequeHandle*  a)
 {
  return a;
 }

 internal static unsafe void ReleaseDequeHandle(global::boost.serialization.DequeHandle*  a)
 {
 }

 /// <summary>
 /// Per-handle text queries: each returns null regardless of which handle is passed.
 /// </summary>
 internal static unsafe sbyte*  NullTextStringHandle(global::boost.serialization.StringHandle*  a)
 {
  return null;
 }

 internal static unsafe sbyte*  NullTextReferenceStepHandle(global::boost.serialization.ReferenceStepResultHandle*  a)
 {
  return null;
 }

 internal static unsafe sbyte*  NullTextWavefrontHandle(global::boost.serialization.WavefrontDataHandle*  a)
 {
  return null;
 }

 internal static unsafe sbyte*  NullTextReferenceHandle(global::boost.serialization.ReferenceHandle*  a)
 {
  return null;
 }

 internal static unsafe sbyte*  NullTextFrameHandle(global::boost.serialization.FrameHandle*  a)
 {
  return null;
 }

 internal static unsafe sbyte*  NullTextStdStringVectorHandle(global::boost.serialization.StdStringVectorHandle*  a)
 {
  return null;
 }

 internal static unsafe sbyte*  NullTextStdDoubleVectorHandle(global::boost.serialization.StdDoubleVectorHandle*  a)
 {
  return null;
 }

 internal static unsafe sbyte*  NullTextStdByteVectorHandle(global::boost.serialization.StdByteVectorHandle*  a)
 {
  return null;
 }

 internal static unsafe sbyte*  NullTextPointerHandle(global::boost.serialization.PointerHandle*  a)
 {
  return null;
 }

 internal static unsafe sbyte*  NullTextCameraPropertiesHandle(global::boost.serialization.CameraPropertiesHandle*  a)
 {
  return null;
 }

 internal static unsafe sbyte*  NullTextPowerMapVectorHandle(global::boost.serialization.PowerMapVectorHandle*  a)
 {
  return null;
 }

 /// <summary>
 /// Reinterprets the base input archive as binary_iarchive with no type check. The caller must pass
 /// an archive that really is binary.
 /// </summary>
 internal static unsafe global::boost.archive.binary_iarchive*  AsBinaryInputArchive(global::boost.archive.detail.basic_iarchive*  u)
 {
  return ((global::boost.archive.binary_iarchive*)u);
 }

 /// <summary>
 /// Forwards the packet and file_version unchanged to pmp, the loader most record types in this
 /// file share.
 /// </summary>
 internal static unsafe void LoadMessagePacket(global::boost.archive.binary_iarchive*  ar, global::Velvilia.WavefrontBackend.MessagePacket*  t, uint file_version)
 {
  pmp(ar, t, file_version);
 }

 /// <summary>
 /// Stores the result of oxp() in the static field dee. Each Initialize method in this file sets
 /// one field from one parameterless factory call; calling it again overwrites the field with
 /// whatever that call returns.
 /// </summary>
 internal static unsafe void InitializeDee()
 {
  dee = oxp();
 }

 /// <summary>
 /// Casts ar to binary_iarchive and x to the string state type, then calls pus. Neither a nor
 /// file_version is passed on, so the string load does not vary with the archive version here.
 /// </summary>
 internal static unsafe void LoadStringArchive(global::boost.archive.detail.LoaderSz*  a, global::boost.archive.detail.basic_iarchive*  ar, void*  x, uint file_version)
 {
  pus((global::boost.archive.binary_iarchive*)ar, (global::std.HxState*)x);
 }

 internal static unsafe void InitializeCov()
 {
  // cov holds whatever oxq() returns.
  cov = oxq();
 }

 /// <summary>
 /// x must already point to storage allocated as a ReferenceCreationStepResult, since the cast does
 /// no check. file_version reaches pmp unchanged.
 /// </summary>
 internal static unsafe void LoadReferenceStepArchive(global::boost.archive.detail.ReferenceCreationStepLoader*  a, global::boost.archive.detail.basic_iarchive*  ar, void*  x, uint file_version)
 {
  pmp((global::boost.archive.binary_iarchive*)ar, (global::Velvilia.WavefrontBackend.ReferenceCreationStepResult*)x, file_version);
 }

 internal static unsafe void InitializeDew()
 {
  // dew holds whatever oxr() returns.
  dew = oxr();
 }

 internal static unsafe void LoadDataArchive(global::boost.archive.detail.DataArchiveHandle*  a, global::boost.archive.detail.basic_iarchive*  ar, void*  x, uint file_version)
 {
  // Same pattern as the other load hooks: cast, then pmp with file_version.
  pmp((global::boost.archive.binary_iarchive*)ar, (global::Velvilia.WavefrontBackend.WavefrontData*)x, file_version);
 }

 internal static unsafe void InitializeDdz()
 {
  // ddz holds whatever oxs() returns.
  ddz = oxs();
 }

 internal static unsafe void LoadReferenceLinkArchive(global::boost.archive.detail.ReferenceLinkArchiveHandle*  a, global::boost.archive.detail.basic_iarchive*  ar, void*  x, uint file_version)
 {
  pmp((global::boost.archive.binary_iarchive*)ar, (global::Velvilia.WavefrontBackend.Reference*)x, file_version);
 }

 internal static unsafe void InitializeDik()
 {
  // dik holds whatever oxt() returns.
  dik = oxt();
 }

 internal static unsafe void LoadFrameArchive(global::boost.archive.detail.FrameArchiveHandle*  a, global::boost.archive.detail.basic_iarchive*  ar, void*  x, uint file_version)
 {
  // Frames load through psg instead of pmp, still receiving file_version.
  psg((global::boost.archive.binary_iarchive*)ar, (global::Velvilia.WavefrontBackend.Frame*)x, file_version);
 }

 internal static unsafe global::boost.archive.binary_oarchive*  AsBinaryOutputArchive(global::boost.archive.detail.basic_oarchive*  u)
 {
  // Unchecked reinterpretation of the base output archive as binary_oarchive.
  return ((global::boost.archive.binary_oarchive*)u);
 }

 internal static unsafe void SaveSerializableMask(global::boost.archive.binary_oarchive*  ar, global::Velvilia.WavefrontBackend.SerializableMask*  t, uint file_version)
 {
  // Save hooks pass the typed object and file_version through to pmy, which is also used for
  // reference settings, modal circles and wavefront sensors.
  pmy(ar, t, file_version);
 }

 internal static unsafe void SaveStdPairList(global::boost.archive.binary_oarchive*  ar, global::std.HtState*  t, uint file_version)
 {
  // std pair lists are written by pmz rather than pmy.
  pmz(ar, t, file_version);
 }

 internal static unsafe void InitializeDed()
 {
  // ded holds whatever oxu() returns.
  ded = oxu();
 }

 internal static unsafe void LoadStdStringVectorArchive(global::boost.archive.detail.StdHyLoader*  a, global::boost.archive.detail.basic_iarchive*  ar, void*  x, uint file_version)
 {
  // String vectors load through puv, which takes only the archive and target, without
  // file_version.
  puv((global::boost.archive.binary_iarchive*)ar, (global::std.HyState*)x);
 }

 internal static unsafe void InitializeDio()
 {
  // dio holds whatever oxv() returns.
  dio = oxv();
 }

 internal static unsafe void LoadStdDoubleVectorArchive(global::boost.archive.detail.StdDoubleVectorArchiveHandle*  a, global::boost.archive.detail.basic_iarchive*  ar, void*  x, uint file_version)
 {
  // Double vectors load through puw, without file_version.
  puw((global::boost.archive.binary_iarchive*)ar, (global::std.HzState*)x);
 }

 internal static unsafe void InitializeDdu()
 {
  // ddu holds whatever oxw() returns.
  ddu = oxw();
 }

 internal static unsafe void LoadStdByteVectorArchive(global::boost.archive.detail.StdByteVectorArchiveHandle*  a, global::boost.archive.detail.basic_iarchive*  ar, void*  x, uint file_version)
 {
  // Goes through LoadStdByteVectorValue instead of calling pux directly; that method receives
  // file_version and then calls pux without it.
  LoadStdByteVectorValue((global::boost.archive.binary_iarchive*)ar, (global::std.ChannelVector*)x, file_version);
 }

 internal static unsafe void WriteUInt32(global::boost.archive.ArchiveSlot*  a, uint*  t)
 {
  // Copies four bytes from t into the slot. The count 4 equals sizeof(uint), so changing the
  // parameter type without the count would write a partial or overlong value.
  TransferSlotBytes(a, t, 4ul);
 }

 internal static unsafe void InitializeCot()
 {
  // cot holds whatever oxx() returns.
  cot = oxx();
 }

 internal static unsafe void LoadCameraConfigArchive(global::boost.archive.detail.CameraConfigArchiveHandle*  a, global::boost.archive.detail.basic_iarchive*  ar, void*  x, uint file_version)
 {
  // Camera configuration loads through pmp with file_version, like most records here.
  pmp((global::boost.archive.binary_iarchive*)ar, (global::Velvilia.WavefrontBackend.CameraConfiguration*)x, file_version);
 }

 internal static unsafe void InitializeBxl()
 {
  // bxl holds whatever oxy() returns.
  bxl = oxy();
 }

 internal static unsafe void LoadCameraPropertiesArchive(global::boost.archive.detail.CameraPropertiesArchiveHandle*  a, global::boost.archive.detail.basic_iarchive*  ar, void*  x, uint file_version)
 {
  pmp((global::boost.archive.binary_iarchive*)ar, (global::Velvilia.WavefrontBackend.CameraProperties*)x, file_version);
 }

 internal static unsafe void WriteDouble(global::boost.archive.ArchiveSlot*  a, double*  t)
 {
  // Eight bytes through the slot, matching sizeof(double).
  TransferSlotBytes(a, t, 8ul);
 }

 internal static unsafe void SaveReferenceSettings(global::boost.archive.binary_oarchive*  ar, global::Velvilia.WavefrontBackend.ReferenceSettings*  t, uint file_version)
 {
  pmy(ar, t, file_version);
 }

 internal static unsafe void SaveStdMapStringA(global::boost.archive.binary_oarchive*  ar, global::std.HuState*  t, uint file_version)
 {
  // Each map and set type has its own writer (pnf, pnh, pni), selected by the static type of t.
  // The overloads are not interchangeable.
  pnf(ar, t, file_version);
 }

 internal static unsafe void SaveStdMapStringB(global::boost.archive.binary_oarchive*  ar, global::std.HvState*  t, uint file_version)
 {
  pnh(ar, t, file_version);
 }

 internal static unsafe void SaveStdSetStringA(global::boost.archive.binary_oarchive*  ar, global::std.HwState*  t, uint file_version)
 {
  pni(ar, t, file_version);
 }

 internal static unsafe void SaveModalCircle(global::boost.archive.binary_oarchive*  ar, global::Velvilia.WavefrontBackend.ModalCircle*  t, uint file_version)
 {
  pmy(ar, t, file_version);
 }

 internal static unsafe void InitializeBty()
 {
  // bty holds whatever oxz() returns.
  bty = oxz();
 }

 internal static unsafe void LoadModalCircleArchive(global::boost.archive.detail.ModalCircleLoader*  a, global::boost.archive.detail.basic_iarchive*  ar, void*  x, uint file_version)
 {
  pmp((global::boost.archive.binary_iarchive*)ar, (global::Velvilia.WavefrontBackend.ModalCircle*)x, file_version);
 }

 internal static unsafe void InitializeDeb()
 {
  // deb receives oya(), the factory CreatePowerMapVectorArchiveHandle also returns from.
  deb = oya();
 }

 internal static unsafe void LoadPowerMapVectorArchive(global::boost.archive.detail.PowerMapVectorArchiveHandle*  a, global::boost.archive.detail.basic_iarchive*  ar, void*  x, uint file_version)
 {
  // PowerMapVector loads through puy, without file_version.
  puy((global::boost.archive.binary_iarchive*)ar, (global::std.PowerMapVector*)x);
 }

 internal static unsafe void InitializeDer()
 {
  // der receives oyb(), the factory CreateWavefrontSensorArchiveHandle also returns from.
  der = oyb();
 }

 internal static unsafe void LoadWavefrontSensorArchive(global::boost.archive.detail.WavefrontSensorArchiveHandle*  a, global::boost.archive.detail.basic_iarchive*  ar, void*  x, uint file_version)
 {
  pmp((global::boost.archive.binary_iarchive*)ar, (global::Velvilia.WavefrontBackend.WavefrontSensor*)x, file_version);
 }

 internal static unsafe void SaveWavefrontSensor(global::boost.archive.binary_oarchive*  ar, global::Velvilia.WavefrontBackend.WavefrontSensor*  t, uint file_version)
 {
  pmy(ar, t, file_version);
 }

 /// <summary>
 /// Identity helpers: each returns exactly the pointer it was given, with no copy and no check.
 /// </summary>
 internal static unsafe sbyte**  PassThroughSbytePointerPointer(sbyte**  _Arg)
 {
  return _Arg;
 }

 internal static unsafe int**  PassThroughIntPointerPointer(int**  _Arg)
 {
  return _Arg;
 }

 /// <summary>
 /// A null t is ignored. Otherwise mtl runs on the object first and only then does delete release
 /// its storage; reversing the two steps would hand mtl freed memory.
 /// </summary>
 internal static unsafe void FreeStdString(global::std.HxState*  t)
 {
  if(t != null)
  {
   mtl(t);
   delete(t);
  }
 }

 /// <summary>
 /// Same null check, cleanup and delete order, with mmy as the cleanup call.
 /// </summary>
 internal static unsafe void FreeWavefrontData(global::Velvilia.WavefrontBackend.WavefrontData*  t)
 {
  if(t != null)
  {
   mmy(t);
   delete(t);
  }
 }

 /// <summary>
 /// Same order with mnc.
 /// </summary>
 internal static unsafe void FreeReference(global::Velvilia.WavefrontBackend.Reference*  t)
 {
  if(t != null)
  {
   mnc(t);
   delete(t);
  }
 }

 /// <summary>
 /// The frame is viewed as std.ObjectHeader for mbq, so mbq receives the same address under a
 /// different type; delete then gets the original Frame pointer.
 /// </summary>
 internal static unsafe void FreeFrame(global::Velvilia.WavefrontBackend.Frame*  t)
 {
  if(t != null)
  {
   mbq((global::std.ObjectHeader*)t);
   delete(t);
  }
 }

 internal static unsafe void FreeStdStringVector(global::std.HyState*  t)
 {
  if(t != null)
  {
   // mts tears down the string vector's contents before its storage is deleted.
   mts(t);
   delete(t);
  }
 }

 internal static unsafe void FreeStdDoubleVector(global::std.HzState*  t)
 {
  if(t != null)
  {
   // mtz runs before delete for the double vector.
   mtz(t);
   delete(t);
  }
 }

 internal static unsafe void FreeStdByteVector(global::std.ChannelVector*  t)
 {
  if(t != null)
  {
   // mug runs before delete for the byte vector.
   mug(t);
   delete(t);
  }
 }

 /// <summary>
 /// Passes t directly to delete, with no separate cleanup call first.
 /// </summary>
 internal static unsafe void FreeCameraConfiguration(global::Velvilia.WavefrontBackend.CameraConfiguration*  t)
 {
  delete(t);
 }

 /// <summary>
 /// Hands both cleanup and freeing to DeleteCameraProperties with flag 1u. That is the same flag
 /// value for which the Release helpers below delete.
 /// </summary>
 internal static unsafe void FreeCameraProperties(global::Velvilia.WavefrontBackend.CameraProperties*  t)
 {
  if(t != null)
  {
   DeleteCameraProperties(t, 1u);
  }
 }

 internal static unsafe void FreePowerMapVector(global::std.PowerMapVector*  t)
 {
  if(t != null)
  {
   // mtc runs before delete; FreePowerMapVectorBuffer and FreePowerMapVectorHandle both end up
   // here.
   mtc(t);
   delete(t);
  }
 }

 /// <summary>
 /// These factory stubs return a null object pointer of the named type whatever sbyte* they
 /// receive. There are five variants per type, A through E, and all behave the same.
 /// </summary>
 internal static unsafe global::std.HxState*  NullStringPointerA(sbyte*  A_0)
 {
  return null;
 }

 internal static unsafe global::std.HxState*  NullStringPointerB(sbyte*  A_0)
 {
  return null;
 }

 internal static unsafe global::std.HxState*  NullStringPointerC(sbyte*  A_0)
 {
  return null;
 }

 internal static unsafe global::std.HxState*  NullStringPointerD(sbyte*  A_0)
 {
  return null;
 }

 internal static unsafe global::std.HxState*  NullStringPointerE(sbyte*  A_0)
 {
  return null;
 }

 /// <summary>
 /// Null ReferenceCreationStepResult for any input text.
 /// </summary>
 internal static unsafe global::Velvilia.WavefrontBackend.ReferenceCreationStepResult*  NullReferenceStepPointerA(sbyte*  A_0)
 {
  return null;
 }

 internal static unsafe global::Velvilia.WavefrontBackend.ReferenceCreationStepResult*  NullReferenceStepPointerB(sbyte*  A_0)
 {
  return null;
 }

 internal static unsafe global::Velvilia.WavefrontBackend.ReferenceCreationStepResult*  NullReferenceStepPointerC(sbyte*  A_0)
 {
  return null;
 }

 internal static unsafe global::Velvilia.WavefrontBackend.ReferenceCreationStepResult*  NullReferenceStepPointerD(sbyte*  A_0)
 {
  return null;
 }

 internal static unsafe global::Velvilia.WavefrontBackend.ReferenceCreationStepResult*  NullReferenceStepPointerE(sbyte*  A_0)
 {
  return null;
 }

 /// <summary>
 /// Null WavefrontData for any input text.
 /// </summary>
 internal static unsafe global::Velvilia.WavefrontBackend.WavefrontData*  NullWavefrontDataPointerA(sbyte*  A_0)
 {
  return null;
 }

 internal static unsafe global::Velvilia.WavefrontBackend.WavefrontData*  NullWavefrontDataPointerB(sbyte*  A_0)
 {
  return null;
 }

 internal static unsafe global::Velvilia.WavefrontBackend.WavefrontData*  NullWavefrontDataPointerC(sbyte*  A_0)
 {
  return null;
 }

 internal static unsafe global::Velvilia.WavefrontBackend.WavefrontData*  NullWavefrontDataPointerD(sbyte*  A_0)
 {
  return null;
 }

 internal static unsafe global::Velvilia.WavefrontBackend.WavefrontData*  NullWavefrontDataPointerE(sbyte*  A_0)
 {
  return null;
 }

 /// <summary>
 /// Null Reference for any input text.
 /// </summary>
 internal static unsafe global::Velvilia.WavefrontBackend.Reference*  NullReferencePointerA(sbyte*  A_0)
 {
  return null;
 }

 internal static unsafe global::Velvilia.WavefrontBackend.Reference*  NullReferencePointerB(sbyte*  A_0)
 {
  return null;
 }

 internal static unsafe global::Velvilia.WavefrontBackend.Reference*  NullReferencePointerC(sbyte*  A_0)
 {
  return null;
 }

 internal static unsafe global::Velvilia.WavefrontBackend.Reference*  NullReferencePointerD(sbyte*  A_0)
 {
  return null;
 }

 internal static unsafe global::Velvilia.WavefrontBackend.Reference*  NullReferencePointerE(sbyte*  A_0)
 {
  return null;
 }

 /// <summary>
 /// Null Frame for any input text.
 /// </summary>
 internal static unsafe global::Velvilia.WavefrontBackend.Frame*  NullFramePointerA(sbyte*  A_0)
 {
  return null;
 }

 internal static unsafe global::Velvilia.WavefrontBackend.Frame*  NullFramePointerB(sbyte*  A_0)
 {
  return null;
 }

 internal static unsafe global::Velvilia.WavefrontBackend.Frame*  NullFramePointerC(sbyte*  A_0)
 {
  return null;
 }

 internal static unsafe global::Velvilia.WavefrontBackend.Frame*  NullFramePointerD(sbyte*  A_0)
 {
  return null;
 }

 internal static unsafe global::Velvilia.WavefrontBackend.Frame*  NullFramePointerE(sbyte*  A_0)
 {
  return null;
 }

 /// <summary>
 /// Null string-vector state for any input text.
 /// </summary>
 internal static unsafe global::std.HyState*  NullStdStringVectorPointerA(sbyte*  A_0)
 {
  return null;
 }

 internal static unsafe global::std.HyState*  NullStdStringVectorPointerB(sbyte*  A_0)
 {
  return null;
 }

 internal static unsafe global::std.HyState*  NullStdStringVectorPointerC(sbyte*  A_0)
 {
  return null;
 }

 internal static unsafe global::std.HyState*  NullStdStringVectorPointerD(sbyte*  A_0)
 {
  return null;
 }

 internal static unsafe global::std.HyState*  NullStdStringVectorPointerE(sbyte*  A_0)
 {
  return null;
 }

 /// <summary>
 /// Null double-vector state for any input text.
 /// </summary>
 internal static unsafe global::std.HzState*  NullStdDoubleVectorPointerA(sbyte*  A_0)
 {
  return null;
 }

 internal static unsafe global::std.HzState*  NullStdDoubleVectorPointerB(sbyte*  A_0)
 {
  return null;
 }

 internal static unsafe global::std.HzState*  NullStdDoubleVectorPointerC(sbyte*  A_0)
 {
  return null;
 }

 internal static unsafe global::std.HzState*  NullStdDoubleVectorPointerD(sbyte*  A_0)
 {
  return null;
 }

 internal static unsafe global::std.HzState*  NullStdDoubleVectorPointerE(sbyte*  A_0)
 {
  return null;
 }

 /// <summary>
 /// Null byte-vector pointer for any input text.
 /// </summary>
 internal static unsafe global::std.ChannelVector*  NullStdByteVectorPointerA(sbyte*  A_0)
 {
  return null;
 }

 internal static unsafe global::std.ChannelVector*  NullStdByteVectorPointerB(sbyte*  A_0)
 {
  return null;
 }

 internal static unsafe global::std.ChannelVector*  NullStdByteVectorPointerC(sbyte*  A_0)
 {
  return null;
 }

 internal static unsafe global::std.ChannelVector*  NullStdByteVectorPointerD(sbyte*  A_0)
 {
  return null;
 }

 internal static unsafe global::std.ChannelVector*  NullStdByteVectorPointerE(sbyte*  A_0)
 {
  return null;
 }

 /// <summary>
 /// Null CameraConfiguration for any input text.
 /// </summary>
 internal static unsafe global::Velvilia.WavefrontBackend.CameraConfiguration*  NullCameraConfigPointerA(sbyte*  A_0)
 {
  return null;
 }

 internal static unsafe global::Velvilia.WavefrontBackend.CameraConfiguration*  NullCameraConfigPointerB(sbyte*  A_0)
 {
  return null;
 }

 internal static unsafe global::Velvilia.WavefrontBackend.CameraConfiguration*  NullCameraConfigPointerC(sbyte*  A_0)
 {
  return null;
 }

 internal static unsafe global::Velvilia.WavefrontBackend.CameraConfiguration*  NullCameraConfigPointerD(sbyte*  A_0)
 {
  return null;
 }

 internal static unsafe global::Velvilia.WavefrontBackend.CameraConfiguration*  NullCameraConfigPointerE(sbyte*  A_0)
 {
  return null;
 }

 /// <summary>
 /// Null CameraProperties for any input text.
 /// </summary>
 internal static unsafe global::Velvilia.WavefrontBackend.CameraProperties*  NullCameraPropertiesPointerA(sbyte*  A_0)
 {
  return null;
 }

 internal static unsafe global::Velvilia.WavefrontBackend.CameraProperties*  NullCameraPropertiesPointerB(sbyte*  A_0)
 {
  return null;
 }

 internal static unsafe global::Velvilia.WavefrontBackend.CameraProperties*  NullCameraPropertiesPointerC(sbyte*  A_0)
 {
  return null;
 }

 internal static unsafe global::Velvilia.WavefrontBackend.CameraProperties*  NullCameraPropertiesPointerD(sbyte*  A_0)
 {
  return null;
 }

 internal static unsafe global::Velvilia.WavefrontBackend.CameraProperties*  NullCameraPropertiesPointerE(sbyte*  A_0)
 {
  return null;
 }

 /// <summary>
 /// Null PowerMapVector for any input text.
 /// </summary>
 internal static unsafe global::std.PowerMapVector*  NullPowerMapVectorPointerA(sbyte*  A_0)
 {
  return null;
 }

 internal static unsafe global::std.PowerMapVector*  NullPowerMapVectorPointerB(sbyte*  A_0)
 {
  return null;
 }

 internal static unsafe global::std.PowerMapVector*  NullPowerMapVectorPointerC(sbyte*  A_0)
 {
  return null;
 }

 internal static unsafe global::std.PowerMapVector*  NullPowerMapVectorPointerD(sbyte*  A_0)
 {
  return null;
 }

 internal static unsafe global::std.PowerMapVector*  NullPowerMapVectorPointerE(sbyte*  A_0)
 {
  return null;
 }

 /// <summary>
 /// Second run of argument-less stubs, J through T, returning null text like A through I.
 /// </summary>
 internal static unsafe sbyte*  NullTextJ()
 {
  return null;
 }

 internal static unsafe sbyte*  NullTextK()
 {
  return null;
 }

 internal static unsafe sbyte*  NullTextL()
 {
  return null;
 }

 internal static unsafe sbyte*  NullTextM()
 {
  return null;
 }

 internal static unsafe sbyte*  NullTextN()
 {
  return null;
 }

 internal static unsafe sbyte*  NullTextO()
 {
  return null;
 }

 internal static unsafe sbyte*  NullTextP()
 {
  return null;
 }

 internal static unsafe sbyte*  NullTextQ()
 {
  return null;
 }

 internal static unsafe sbyte*  NullTextR()
 {
  return null;
 }

 internal static unsafe sbyte*  NullTextS()
 {
  return null;
 }

 internal static unsafe sbyte*  NullTextT()
 {
  return null;
 }

 /// <summary>
 /// Destructor-style release: mtl always runs, and bit 0 of A_0 decides whether the storage is
 /// freed as well. With A_0 = 1 or 3 the object is deleted; with 0 or 2 only mtl runs and the
 /// memory stays allocated. The input pointer is returned either way, so after a deleting call the
 /// result must not be dereferenced.
 /// </summary>
 internal static unsafe void*  ReleaseStdString(global::std.HxState*  a, uint A_0)
 {
  mtl(a);
  if((A_0 & 1u) != 0u)
  {
   delete(a);
  }
  return a;
 }

 /// <summary>
 /// Same flag rule with mmy. For example, A_0 = 5 gives 5 &amp; 1 = 1, so the object is deleted
 /// after cleanup.
 /// </summary>
 internal static unsafe void*  ReleaseWavefrontData(global::Velvilia.WavefrontBackend.WavefrontData*  a, uint A_0)
 {
  mmy(a);
  if((A_0 & 1u) != 0u)
  {
   delete(a);
  }
  return a;
 }

 /// <summary>
 /// Same flag rule with mnc. A_0 = 4 gives 4 &amp; 1 = 0, so the Reference is cleaned up but not
 /// deleted.
 /// </summary>
 internal static unsafe void*  ReleaseReference(global::Velvilia.WavefrontBackend.Reference*  a, uint A_0)
 {
  mnc(a);
  if((A_0 & 1u) != 0u)
  {
   delete(a);
  }
  return a;
 }

 /// <summary>
 /// mts always runs; the delete follows only when bit 0 of A_0 is set.
 /// </summary>
 internal static unsafe void*  ReleaseStdStringVector(global::std.HyState*  a, uint A_0)
 {
  mts(a);
  if((A_0 & 1u) != 0u)
  {
   delete(a);
  }
  return a;
 }

 /// <summary>
 /// mtz always runs; the delete follows only when bit 0 of A_0 is set.
 /// </summary>
 internal static unsafe void*  ReleaseStdDoubleVector(global::std.HzState*  a, uint A_0)
 {
  mtz(a);
  if((A_0 & 1u) != 0u)
  {
   delete(a);
  }
  return a;
 }

 /// <summary>
 /// mug always runs; the delete follows only when bit 0 of A_0 is set.
 /// </summary>
 internal static unsafe void*  ReleaseStdByteVector(global::std.ChannelVector*  a, uint A_0)
 {
  mug(a);
  if((A_0 & 1u) != 0u)
  {
   delete(a);
  }
  return a;
 }

 /// <summary>
 /// mtc always runs; the delete follows only when bit 0 of A_0 is set. The same pointer is returned
 /// afterwards.
 /// </summary>
 internal static unsafe void*  ReleasePowerMapVector(global::std.PowerMapVector*  a, uint A_0)
 {
  mtc(a);
  if((A_0 & 1u) != 0u)
  {
   delete(a);
  }
  return a;
 }

 /// <summary>
 /// Writes one byte for the bool through the byte sink; 1 is sizeof(bool) in C#.
 /// </summary>
 internal static unsafe void WriteBool(global::boost.archive.ArchiveByteSink*  a, bool*  t)
 {
  TransferByteSinkBytes(a, t, 1ul);
 }

 /// <summary>
 /// NullTextU through NullTextAE continue the null-returning text stubs.
 /// </summary>
 internal static unsafe sbyte*  NullTextU()
 {
  return null;
 }

 internal static unsafe sbyte*  NullTextV()
 {
  return null;
 }

 internal static unsafe sbyte*  NullTextW()
 {
  return null;
 }

 internal static unsafe sbyte*  NullTextX()
 {
  return null;
 }

 internal static unsafe sbyte*  NullTextY()
 {
  return null;
 }

 internal static unsafe sbyte*  NullTextZ()
 {
  return null;
 }

 internal static unsafe sbyte*  NullTextAA()
 {
  return null;
 }

 internal static unsafe sbyte*  NullTextAB()
 {
  return null;
 }

 internal static unsafe sbyte*  NullTextAC()
 {
  return null;
 }

 internal static unsafe sbyte*  NullTextAD()
 {
  return null;
 }

 internal static unsafe sbyte*  NullTextAE()
 {
  return null;
 }

 /// <summary>
 /// Same unchecked cast as AsBinaryInputArchive and ViewAsBinaryInputArchive; all three return u
 /// retyped.
 /// </summary>
 internal static unsafe global::boost.archive.binary_iarchive*  CastToBinaryInputArchive(global::boost.archive.detail.basic_iarchive*  u)
 {
  return ((global::boost.archive.binary_iarchive*)u);
 }

 /// <summary>
 /// Typed entry for strings: the same pus call as LoadStringArchive, but the archive is already a
 /// binary_iarchive and file_version is not passed on.
 /// </summary>
 internal static unsafe void LoadStdStringDirect(global::boost.archive.binary_iarchive*  ar, global::std.HxState*  t, uint file_version)
 {
  pus(ar, t);
 }

 /// <summary>
 /// The Direct loaders skip the untyped-address cast the archive hooks perform. Otherwise they
 /// forward to the same pmp call with file_version.
 /// </summary>
 internal static unsafe void LoadReferenceStepResultDirect(global::boost.archive.binary_iarchive*  ar, global::Velvilia.WavefrontBackend.ReferenceCreationStepResult*  t, uint file_version)
 {
  pmp(ar, t, file_version);
 }

 internal static unsafe void LoadWavefrontDataDirect(global::boost.archive.binary_iarchive*  ar, global::Velvilia.WavefrontBackend.WavefrontData*  t, uint file_version)
 {
  pmp(ar, t, file_version);
 }

 internal static unsafe void LoadReferenceDirect(global::boost.archive.binary_iarchive*  ar, global::Velvilia.WavefrontBackend.Reference*  t, uint file_version)
 {
  pmp(ar, t, file_version);
 }

 internal static unsafe void LoadFrameDirect(global::boost.archive.binary_iarchive*  ar, global::Velvilia.WavefrontBackend.Frame*  t, uint file_version)
 {
  // Same psg call that LoadFrameArchive makes after its casts.
  psg(ar, t, file_version);
 }

 internal static unsafe void WriteInt32(global::boost.archive.ArchiveByteSink*  a, int*  t)
 {
  // Four bytes for int through the byte sink. WriteUInt32 above writes through ArchiveSlot with
  // TransferSlotBytes instead.
  TransferByteSinkBytes(a, t, 4ul);
 }

 internal static unsafe global::boost.archive.binary_oarchive*  CastToBinaryOutputArchive(global::boost.archive.detail.basic_oarchive*  u)
 {
  return ((global::boost.archive.binary_oarchive*)u);
 }

 internal static unsafe void LoadStdStringVectorValue(global::boost.archive.binary_iarchive*  ar, global::std.HyState*  t, uint file_version)
 {
  // file_version is accepted but not forwarded to puv.
  puv(ar, t);
 }

 internal static unsafe void LoadStdDoubleVectorValue(global::boost.archive.binary_iarchive*  ar, global::std.HzState*  t, uint file_version)
 {
  puw(ar, t);
 }

 internal static unsafe void LoadStdByteVectorValue(global::boost.archive.binary_iarchive*  ar, global::std.ChannelVector*  t, uint file_version)
 {
  // The byte-vector load ends here: pux receives the archive and target only.
  pux(ar, t);
 }

 internal static unsafe void LoadCameraConfigurationValue(global::boost.archive.binary_iarchive*  ar, global::Velvilia.WavefrontBackend.CameraConfiguration*  t, uint file_version)
 {
  pmp(ar, t, file_version);
 }

 internal static unsafe void LoadCameraPropertiesValue(global::boost.archive.binary_iarchive*  ar, global::Velvilia.WavefrontBackend.CameraProperties*  t, uint file_version)
 {
  pmp(ar, t, file_version);
 }

 internal static unsafe void WriteDoubleValue(global::boost.archive.ArchiveByteSink*  a, double*  t)
 {
  // Eight bytes through the byte sink, the ArchiveByteSink counterpart of WriteDouble.
  TransferByteSinkBytes(a, t, 8ul);
 }

 internal static unsafe void WriteUInt32Value(global::boost.archive.ArchiveByteSink*  a, uint*  t)
 {
  // Four bytes for uint through the byte sink, the counterpart of the slot-based WriteUInt32.
  TransferByteSinkBytes(a, t, 4ul);
 }

 internal static unsafe void LoadModalCircleValue(global::boost.archive.binary_iarchive*  ar, global::Velvilia.WavefrontBackend.ModalCircle*  t, uint file_version)
 {
  pmp(ar, t, file_version);
 }

 internal static unsafe void LoadPowerMapVectorValue(global::boost.archive.binary_iarchive*  ar, global::std.PowerMapVector*  t, uint file_version)
 {
  // puy receives no file_version, as in LoadPowerMapVectorArchive.
  puy(ar, t);
 }

 internal static unsafe void LoadWavefrontSensorValue(global::boost.archive.binary_iarchive*  ar, global::Velvilia.WavefrontBackend.WavefrontSensor*  t, uint file_version)
 {
  pmp(ar, t, file_version);
 }

 internal static unsafe void WriteSByte(global::boost.archive.ArchiveByteSink*  a, sbyte*  t)
 {
  // One byte for sbyte; WriteByte below uses the same count for byte.
  TransferByteSinkBytes(a, t, 1ul);
 }

 internal static unsafe void WriteInt16(global::boost.archive.ArchiveByteSink*  a, short*  t)
 {
  // Two bytes for short; WriteUInt16 uses the same count for ushort.
  TransferByteSinkBytes(a, t, 2ul);
 }

 internal static unsafe void WriteByte(global::boost.archive.ArchiveByteSink*  a, byte*  t)
 {
  TransferByteSinkBytes(a, t, 1ul);
 }

 internal static unsafe void WriteUInt16(global::boost.archive.ArchiveByteSink*  a, ushort*  t)
 {
  TransferByteSinkBytes(a, t, 2ul);
 }

 internal static unsafe global::boost.archive.binary_iarchive*  ViewAsBinaryInputArchive(global::boost.archive.detail.basic_iarchive*  u)
 {
  // A third unchecked reinterpretation of the base input archive, identical in effect to the two
  // above.
  return ((global::boost.archive.binary_iarchive*)u);
 }

 internal static unsafe void LoadStdStringValue(global::boost.archive.binary_iarchive*  ar, global::std.HxState*  t, uint file_version)
 {
  // Same pus call as LoadStdStringDirect, with file_version not forwarded.
  pus(ar, t);
 }

 internal static unsafe void LoadFrameRecord(global::boost.archive.binary_iarchive*  ar, global::Velvilia.WavefrontBackend.Frame*  t, uint file_version)
 {
  // Same psg call as LoadFrameDirect, with file_version forwarded.
  psg(ar, t, file_version);
 }

 internal static unsafe global::boost.archive.binary_oarchive*  ViewAsBinaryOutputArchive(global::boost.archive.detail.basic_oarchive*  u)
 {
  // Unchecked reinterpretation of the base output archive, identical in effect to
  // AsBinaryOutputArchive and CastToBinaryOutputArchive.
  return ((global::boost.archive.binary_oarchive*)u);
 }

}
