using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

namespace SelroLor.Konfig
{
    /// <summary>
    /// An e-mail handed to the default mail program through Windows Simple MAPI (MAPISendMail),
    /// which shows it to the user before it is sent.
    /// </summary>
    public class MapiMailMessage
    {
        /// <summary>
        /// The MAPI recipient classes.
        /// </summary>
        public enum RecipientType
        {
            To = 1,
            CC = 2,
            BCC = 3
        }

        public MapiMailMessage(string pSubject)
        {
            Subject = pSubject;
        }

        public string Subject { get; set; }
        public string Body { get; set; }
        public RecipientCollection Recipients { get; } = new RecipientCollection();
        /// <summary>
        /// Paths of the files attached to the mail.
        /// </summary>
        public List<string> Files { get; } = new List<string>();

        /// <summary>
        /// Opens the mail program's window with this mail. MAPI needs a single-threaded
        /// apartment, so the call runs on a thread of its own; a failure other than the user's
        /// cancel is thrown with the MAPI error code.
        /// </summary>
        public Task ShowDialog()
        {
            var vResult = new TaskCompletionSource<bool>();
            var vThread = new Thread(() =>
            {
                try
                {
                    Send();
                    vResult.SetResult(true);
                }
                catch (Exception vEx)
                {
                    vResult.SetException(vEx);
                }
            });
            vThread.SetApartmentState(ApartmentState.STA);
            vThread.Start();
            return vResult.Task;
        }

        private void Send()
        {
            var vFileDescSize = Marshal.SizeOf(typeof(MAPIHelperInterop.MapiFileDesc));
            var vFiles = Files.Count == 0 ? IntPtr.Zero : Marshal.AllocHGlobal(Files.Count * vFileDescSize);
            try
            {
                for (var vI = 0; vI < Files.Count; vI++)
                {
                    var vFile = new MAPIHelperInterop.MapiFileDesc { Position = -1, PathName = Files[vI], FileName = System.IO.Path.GetFileName(Files[vI]) };
                    Marshal.StructureToPtr(vFile, vFiles + vI * vFileDescSize, false);
                }

                using (var vRecipients = Recipients.GetInteropRepresentation())
                {
                    var vMessage = new MAPIHelperInterop.MapiMessage
                    {
                        Subject = Subject,
                        NoteText = Body,
                        RecipientCount = Recipients.Count,
                        Recipients = vRecipients.Handle,
                        FileCount = Files.Count,
                        Files = vFiles
                    };

                    var vError = MAPIHelperInterop.MAPISendMail(IntPtr.Zero, IntPtr.Zero, vMessage, MAPIHelperInterop.MapiLogonUi | MAPIHelperInterop.MapiDialog, 0);
                    if (vError != MAPIHelperInterop.SuccessSuccess && vError != MAPIHelperInterop.MapiUserAbort)
                    {
                        throw new InvalidOperationException($"MAPISendMail: error {vError}");
                    }
                }
            }
            finally
            {
                for (var vI = 0; vI < Files.Count; vI++)
                {
                    Marshal.DestroyStructure(vFiles + vI * vFileDescSize, typeof(MAPIHelperInterop.MapiFileDesc));
                }

                if (vFiles != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(vFiles);
                }
            }
        }

        /// <summary>
        /// The Simple MAPI declarations (mapi32.dll).
        /// </summary>
        internal static class MAPIHelperInterop
        {
            public const int SuccessSuccess = 0;
            public const int MapiUserAbort = 1;
            public const int MapiLogonUi = 0x1;
            public const int MapiDialog = 0x8;

            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
            public class MapiMessage
            {
                public int Reserved;
                public string Subject;
                public string NoteText;
                public string MessageType;
                public string DateReceived;
                public string ConversationID;
                public int Flags;
                public IntPtr Originator;
                public int RecipientCount;
                public IntPtr Recipients;
                public int FileCount;
                public IntPtr Files;
            }

            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
            public struct MapiRecipDesc
            {
                public int Reserved;
                public int RecipientClass;
                public string Name;
                public string Address;
                public int EntryIdSize;
                public IntPtr EntryId;
            }

            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
            public struct MapiFileDesc
            {
                public int Reserved;
                public int Flags;
                public int Position;
                public string PathName;
                public string FileName;
                public IntPtr FileType;
            }

            [DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
            public static extern int MAPISendMail(IntPtr pSession, IntPtr pUiParam, MapiMessage pMessage, int pFlags, int pReserved);
        }
    }
}
