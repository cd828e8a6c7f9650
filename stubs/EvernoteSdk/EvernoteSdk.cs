// Stand-in for the Evernote SDK and its Thrift runtime, which no registry here serves. It holds only
// the types and members the plug-in uses.
//
// Wire format (not Thrift's): every client call is one HTTP POST, through HttpWebRequest, to the
// address given to THttpClient. The body is <Call Method="name"><Args>...</Args></Call>, written
// by XmlSerializer; each argument is an element named after its type (string, int, Note, ...). The
// answer is <Reply> holding one result element, or <Error Type="EDAMUserException"
// ErrorCode="QUOTA_REACHED" RateLimitDuration="0" Parameter="..."/>, which the client raises as
// that exception. A request that fails before an answer arrives raises TTransportException. The
// service stand-in, stubs/evernote_service.py, reads and writes the same format.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Xml.Serialization;
using Evernote.EDAM.Error;
using Evernote.EDAM.NoteStore;
using Evernote.EDAM.Type;
using Evernote.EDAM.UserStore;

namespace Thrift.Transport
{
    public class TTransportException : Exception
    {
        public TTransportException(string message, Exception inner) : base(message, inner) { }
    }

    public class THttpClient
    {
        public readonly Uri Uri;

        /// <summary>
        /// The SDK's THttpClient is a transport that is opened, written and flushed. This one only
        /// keeps the address, and TBinaryProtocol.Call makes the request itself.
        /// </summary>
        public THttpClient(Uri uri)
        {
            Uri = uri;
        }
    }
}

namespace Thrift.Protocol
{
    using Thrift.Transport;

    public class Call
    {
        [XmlAttribute] public string Method;
        [XmlArrayItem(typeof(string)), XmlArrayItem(typeof(int)), XmlArrayItem(typeof(Notebook)), XmlArrayItem(typeof(Tag)),
         XmlArrayItem(typeof(Note)), XmlArrayItem(typeof(NoteFilter)), XmlArrayItem(typeof(NotesMetadataResultSpec))]
        public object[] Args;
    }

    public class Reply
    {
        [XmlElement("string", typeof(string)), XmlElement(typeof(BootstrapInfo)), XmlElement(typeof(User)), XmlElement(typeof(SyncState)),
         XmlElement(typeof(Notebook)), XmlElement(typeof(Tag)), XmlElement(typeof(Note)), XmlElement(typeof(NotesMetadataList)),
         XmlElement("Notebooks", typeof(List<Notebook>)), XmlElement("Tags", typeof(List<Tag>))]
        public object Result;
        public ServiceError Error;
    }

    public class ServiceError
    {
        [XmlAttribute] public string Type;
        [XmlAttribute] public EDAMErrorCode ErrorCode;
        [XmlAttribute] public int RateLimitDuration;
        [XmlAttribute] public string Parameter;

        public Exception ToException()
        {
            string message = Type + " " + ErrorCode + " " + Parameter;
            if (Type == "EDAMSystemException")
            {
                return new EDAMSystemException(message) { ErrorCode = ErrorCode, RateLimitDuration = RateLimitDuration };
            }
            if (Type == "EDAMNotFoundException")
            {
                // The SDK's EDAMNotFoundException also carries Identifier and Key; this one has
                // only the message.
                return new EDAMNotFoundException(message);
            }
            // Parameter reaches only the message here, while the SDK's EDAMUserException also has
            // it as a Parameter property. Any Type other than the two above becomes
            // EDAMUserException.
            return new EDAMUserException(message) { ErrorCode = ErrorCode };
        }
    }

    public class TBinaryProtocol
    {
        private static readonly XmlSerializer callSerializer = new XmlSerializer(typeof(Call));
        private static readonly XmlSerializer replySerializer = new XmlSerializer(typeof(Reply));
        private readonly THttpClient transport;

        public TBinaryProtocol(THttpClient transport)
        {
            this.transport = transport;
        }

        public object Call(string method, params object[] args)
        {
            Reply reply;
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(transport.Uri);
                request.Method = "POST";
                request.ContentType = "application/xml";
                using (Stream body = request.GetRequestStream())
                {
                    callSerializer.Serialize(body, new Call { Method = method, Args = args });
                }
                using (WebResponse response = request.GetResponse())
                using (Stream stream = response.GetResponseStream())
                {
                    reply = (Reply)replySerializer.Deserialize(stream);
                }
            }
            catch (WebException e)
            {
                throw new TTransportException(e.Message, e);
            }
            catch (InvalidOperationException e)
            {
                throw new TTransportException(e.Message, e);
            }
            if (reply.Error != null)
            {
                throw reply.Error.ToException();
            }
            return reply.Result;
        }
    }
}

namespace Evernote.EDAM.Error
{
    public enum EDAMErrorCode
    {
        /// <summary>
        /// Holds only seven of the SDK's codes, numbered here from 0, where the SDK numbers its
        /// codes from UNKNOWN = 1. XmlSerializer writes them by name, so the numbers do not travel.
        /// </summary>
        UNKNOWN, DATA_REQUIRED, QUOTA_REACHED, AUTH_EXPIRED, DATA_CONFLICT, ENML_VALIDATION, RATE_LIMIT_REACHED
    }

    public class EDAMUserException : Exception
    {
        public EDAMUserException(string message) : base(message) { }
        public EDAMErrorCode ErrorCode { get; set; }
    }

    public class EDAMSystemException : Exception
    {
        public EDAMSystemException(string message) : base(message) { }
        public EDAMErrorCode ErrorCode { get; set; }
        public int RateLimitDuration { get; set; }
    }

    public class EDAMNotFoundException : Exception
    {
        public EDAMNotFoundException(string message) : base(message) { }
    }
}

namespace Evernote.EDAM.Limits
{
    public static class Constants
    {
        public const int EDAM_NOTE_TAGS_MAX = 100;
        public const int EDAM_TAG_NAME_LEN_MAX = 100;
    }
}

namespace Evernote.EDAM.Type
{
    public class Notebook
    {
        public string Guid;
        public string Name;
        public bool DefaultNotebook;
    }

    public class Tag
    {
        public string Guid;
        public string Name;
    }

    public class Data
    {
        public byte[] BodyHash;
        public int Size;
        public byte[] Body;
    }

    public class Resource
    {
        public string Mime;
        public Data Data;
    }

    public class Note
    {
        public string Guid;
        public string Title;
        public string Content;
        public long Created;
        public long Updated;
        public string NotebookGuid;
        public List<string> TagGuids;
        public List<Resource> Resources;
        public List<string> TagNames;
    }

    public class Accounting
    {
        public long UploadLimit;
    }

    public class User
    {
        public string Username;
        public Accounting Accounting;
    }
}

namespace Evernote.EDAM.UserStore
{
    using Thrift.Protocol;

    public class BootstrapSettings
    {
        public string ServiceHost;
    }

    public class BootstrapProfile
    {
        public string Name;
        public BootstrapSettings Settings;
    }

    public class BootstrapInfo
    {
        public List<BootstrapProfile> Profiles;
    }

    public class UserStore
    {
        public class Client
        {
            private readonly TBinaryProtocol protocol;

            public Client(TBinaryProtocol protocol)
            {
                this.protocol = protocol;
            }

            public BootstrapInfo getBootstrapInfo(string locale)
            {
                return (BootstrapInfo)protocol.Call("getBootstrapInfo", locale);
            }

            public User getUser(string authenticationToken)
            {
                return (User)protocol.Call("getUser", authenticationToken);
            }

            public string getNoteStoreUrl(string authenticationToken)
            {
                return (string)protocol.Call("getNoteStoreUrl", authenticationToken);
            }
        }
    }
}

namespace Evernote.EDAM.NoteStore
{
    using Thrift.Protocol;

    public class SyncState
    {
        public long Uploaded;
    }

    /// <summary>
    /// Empty here, so no criteria can be given; the SDK's NoteFilter has fields such as
    /// NotebookGuid, Words and Order.
    /// </summary>
    public class NoteFilter
    {
    }

    public class NotesMetadataResultSpec
    {
        public bool IncludeTitle;
        public bool IncludeCreated;
        public bool IncludeUpdated;
        public bool IncludeNotebookGuid;
        public bool IncludeTagGuids;
    }

    public class NoteMetadata
    {
        public string Guid;
        public string Title;
        public long Created;
        public long Updated;
        public string NotebookGuid;
        public List<string> TagGuids;
    }

    public class NotesMetadataList
    {
        public int TotalNotes;
        public List<NoteMetadata> Notes;
    }

    public class NoteStore
    {
        public class Client
        {
            private readonly TBinaryProtocol protocol;

            public Client(TBinaryProtocol protocol)
            {
                this.protocol = protocol;
            }

            public SyncState getSyncState(string authenticationToken)
            {
                return (SyncState)protocol.Call("getSyncState", authenticationToken);
            }

            public List<Notebook> listNotebooks(string authenticationToken)
            {
                return (List<Notebook>)protocol.Call("listNotebooks", authenticationToken);
            }

            public NotesMetadataList findNotesMetadata(string authenticationToken, NoteFilter filter, int offset, int maxNotes, NotesMetadataResultSpec resultSpec)
            {
                return (NotesMetadataList)protocol.Call("findNotesMetadata", authenticationToken, filter, offset, maxNotes, resultSpec);
            }

            public List<Tag> listTags(string authenticationToken)
            {
                return (List<Tag>)protocol.Call("listTags", authenticationToken);
            }

            public Notebook createNotebook(string authenticationToken, Notebook notebook)
            {
                return (Notebook)protocol.Call("createNotebook", authenticationToken, notebook);
            }

            public Tag createTag(string authenticationToken, Tag tag)
            {
                return (Tag)protocol.Call("createTag", authenticationToken, tag);
            }

            public Note createNote(string authenticationToken, Note note)
            {
                return (Note)protocol.Call("createNote", authenticationToken, note);
            }
        }
    }
}
