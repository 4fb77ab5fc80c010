/*
 * Reads and writes generic credentials in the Windows Credential Manager through advapi32 calls,
 * storing the secret as a UTF-16 byte blob. Save copies the password into unmanaged memory, points
 * the credential struct at it and frees that memory after the write. GetPassword reads the struct
 * back, turns the blob into a string and releases the buffer the API returned.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Qualara.SyncTool.Common
{
    public sealed class WindowsCredentialStore : ICredentialStore
    {
        /// <summary>
        /// Field order and types follow the native CREDENTIALW layout that PtrToStructure and
        /// CredWrite marshal, so reordering or retyping a field shifts every later one.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct Credential
        {
            public uint Flags;
            public uint Type;
            public string TargetName;
            public string Comment;
            public System.Runtime.InteropServices.ComTypes.FILETIME LastWritten;
            public uint CredentialBlobSize;
            public IntPtr CredentialBlob;
            public uint Persist;
            public uint AttributeCount;
            public IntPtr Attributes;
            public string TargetAlias;
            public string UserName;
        }

        private const uint CredTypeGeneric = 1;
        /// <summary>
        /// Local-machine persistence keeps the credential across logon sessions on this computer.
        /// </summary>
        private const uint CredPersistLocalMachine = 2;

        [DllImport("advapi32.dll", EntryPoint = "CredReadW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool CredRead(string target, uint type, int reservedFlag, out IntPtr credentialPtr);

        [DllImport("advapi32.dll", EntryPoint = "CredWriteW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool CredWrite([In] ref Credential credential, uint flags);

        [DllImport("advapi32.dll", EntryPoint = "CredFree", SetLastError = true)]
        private static extern void CredFree(IntPtr buffer);

        public string GetPassword(string credentialName)
        {
            if (!CredRead(credentialName, CredTypeGeneric, 0, out var ptr))
            {
                var err = Marshal.GetLastWin32Error();
                throw new InvalidOperationException(
                    $"Windows Credential Manager: credential '{credentialName}' not found (Win32 error {err}). " +
                    $"Add it via Control Panel → Credential Manager → Windows Credentials → Add a generic credential, " +
                    $"using '{credentialName}' as the Internet or network address.");
            }
            try
            {
                var cred = Marshal.PtrToStructure<Credential>(ptr);
                // A zero-size blob or a null pointer yields an empty string rather than an error,
                // so a credential saved with an empty password reads back as empty.
                if (cred.CredentialBlobSize == 0 || cred.CredentialBlob == IntPtr.Zero)
                    return string.Empty;

                // CredentialBlob is stored as UTF-16 LE without a terminator.
                return Marshal.PtrToStringUni(cred.CredentialBlob, (int)(cred.CredentialBlobSize / 2));
            }
            finally
            {
                // The buffer belongs to the credential API, so it is freed here even when
                // marshaling throws.
                CredFree(ptr);
            }
        }

        public void Save(string credentialName, string password, string? userName = null)
        {
            // Each character takes two bytes, which matches GetPassword's division by two: "abc"
            // becomes a 6-byte blob and reads back as 3 characters.
            var blob = Encoding.Unicode.GetBytes(password);
            var blobPtr = Marshal.AllocHGlobal(blob.Length);
            try
            {
                Marshal.Copy(blob, 0, blobPtr, blob.Length);
                var cred = new Credential
                {
                    Type = CredTypeGeneric,
                    TargetName = credentialName,
                    CredentialBlobSize = (uint)blob.Length,
                    CredentialBlob = blobPtr,
                    Persist = CredPersistLocalMachine,
                    UserName = string.IsNullOrEmpty(userName) ? Environment.UserName : userName,
                };
                if (!CredWrite(ref cred, 0))
                {
                    var err = Marshal.GetLastWin32Error();
                    throw new InvalidOperationException(
                        $"Windows Credential Manager: failed to save credential '{credentialName}' (Win32 error {err}).");
                }
            }
            finally
            {
                // The blob is released whether CredWrite succeeds or throws.
                Marshal.FreeHGlobal(blobPtr);
            }
        }
    }
}
