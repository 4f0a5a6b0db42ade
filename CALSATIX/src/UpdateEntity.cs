/*
 * Plain data holders for update responses and results. UpdateEntity wraps one response: an
 * UpdateContent payload, error text, error code, status, and request-context strings.
 * UpdateContent describes one update item: its type, version, skip and reboot flags, a sort key,
 * per-component version ids, the files it needs as UpDateEntity objects, and nested UpdateContent
 * children. UpDateEntity carries one file's md5, start address, url and raw bytes, and
 * UpdateResultEntity records a device result. Every property is a bare get/set over a private
 * field with no checks, so anything assigned, including null, is stored and returned unchanged.
 */
using PriraVik;
using System;
using System.Collections.Generic;

namespace CALSATIX
{
    /// <summary>
    /// Update response envelope: a content payload plus error text, code and status, along with
    /// request context fields.
    /// </summary>
    public class UpdateEntity
    {
        /// <summary>
        /// Stays null until assigned, so readers of contentData must handle a response that carries
        /// no payload.
        /// </summary>
        private UpdateContent contentData_key;
        private string error_msg_key;

        /// <summary>
        /// Until set, this holds the enum's zero value rather than a code the response actually
        /// carried.
        /// </summary>
        private ZALDANOErrorCode error_code_key;

        /// <summary>
        /// Defaults to 0, so an unset status cannot be told apart from a status of 0 that was sent.
        /// </summary>
        private int status_key;
        public UpdateContent contentData
        {
            get { return contentData_key; }
            set { contentData_key = value; }
        }
        public string error_msg
        {
            get { return error_msg_key; }
            set { error_msg_key = value; }
        }


        public ZALDANOErrorCode error_code
        {
            get { return error_code_key; }
            set { error_code_key = value; }
        }


        public int status
        {
            get { return status_key; }
            set { status_key = value; }
        }
        /// <summary>
        /// The context fields start as empty strings rather than null, unlike the property-backed
        /// fields above.
        /// </summary>
        public string langType = "";
        public string theme = "";
        public string AppV = "";
        public string checkCode = "";
        public string devid = "";
        public string hardVersion = "";
    }

    /// <summary>
    /// Sorted by the sort field. contentData allows nested items.
    /// </summary>
    public class UpdateContent : IComparable
    {
        /// <summary>
        /// Nested items of the same type, so a tree of update contents can be built; null until
        /// set, not an empty list.
        /// </summary>
        private List<UpdateContent> contentData_key;
        /// <summary>
        /// Stored as an int rather than a bool; its default is 0.
        /// </summary>
        private int isSkip_key;
        private string verion_key;
        private bool isReboot_key;
        private List<UpDateEntity> fileUrls_key;
        private UpDateEntity upDateEntity_key;

        /// <summary>
        /// A public field rather than a property, so it bypasses the property pattern used by the
        /// other members; defaults to false.
        /// </summary>
        public bool isWriteVersion;
        /// <summary>
        /// Defaults to 0, so items whose sort was never set compare equal to each other and to any
        /// item sorted at 0.
        /// </summary>
        private int sort_key;
        private UpdateType type_key;
        private List<String> LuangeType_key;
        private String code_key;
        private String language_key;
        private String stm32BootVersionId_key;
        private String stm8VersionVersionId_key;
        private String stm32AppVersionId_key;
        private String mysdVersionVersionId_key;
        private String fpgaVersionId_key;
        private String myuiVersionVersionId_key;
        private String id_key;
        public List<UpdateContent> contentData
        {
            set { contentData_key = value; }
            get { return contentData_key; }
        }

        public int isSkip
        {
            set { isSkip_key = value; }
            get { return isSkip_key; }
        }

        /// <summary>
        /// Reads and writes verion_key, the only backing field here whose name differs from its
        /// property.
        /// </summary>
        public string version
        {
            set { verion_key = value; }
            get { return verion_key; }
        }

        public bool isReboot
        {
            set { isReboot_key = value; }
            get { return isReboot_key; }
        }

        public List<UpDateEntity> fileUrls
        {
            set { fileUrls_key = value; }
            get { return fileUrls_key; }
        }

        public UpDateEntity upDateEntity
        {
            set { upDateEntity_key = value; }
            get { return upDateEntity_key; }
        }



        public int sort
        {
            set { sort_key = value; }
            get { return sort_key; }
        }

        public UpdateType type
        {
            set { type_key = value; }
            get { return type_key; }
        }


        public List<String> LuangeType
        {
            set { LuangeType_key = value; }
            get { return LuangeType_key; }
        }


        public String code
        {
            set { code_key = value; }
            get { return code_key; }
        }

        public String language
        {
            set { language_key = value; }
            get { return language_key; }
        }

        public String stm32BootVersionId
        {
            set { stm32BootVersionId_key = value; }
            get { return stm32BootVersionId_key; }
        }

        public String stm8VersionVersionId
        {
            set { stm8VersionVersionId_key = value; }
            get { return stm8VersionVersionId_key; }
        }

        public String stm32AppVersionId
        {
            set { stm32AppVersionId_key = value; }
            get { return stm32AppVersionId_key; }
        }

        public String mysdVersionVersionId
        {
            set { mysdVersionVersionId_key = value; }
            get { return mysdVersionVersionId_key; }
        }

        public String fpgaVersionId
        {
            set { fpgaVersionId_key = value; }
            get { return fpgaVersionId_key; }
        }

        public String myuiVersionVersionId
        {
            set { myuiVersionVersionId_key = value; }
            get { return myuiVersionVersionId_key; }
        }


        public String id
        {
            set { id_key = value; }
            get { return id_key; }
        }

        /// <summary>
        /// A non-UpdateContent argument is compared against sort as an int, which throws
        /// ArgumentException unless the argument is a boxed int. A null argument also takes this
        /// path and returns 1.
        /// </summary>
        public int CompareTo(object obj)
        {
            // The as cast yields null both for a null argument and for any object that is not an
            // UpdateContent.
            UpdateContent other = obj as UpdateContent;
            if (other != null)
            {
                // Ascending by sort: an item with sort 2 against one with sort 5 gives a negative
                // result, so the 2 orders first.
                return sort.CompareTo(other.sort);
            }
            return sort.CompareTo(obj);
        }
    }

    /// <summary>
    /// One downloadable file. startAddress is held as text; fData and fInfo hold raw bytes.
    /// </summary>
    public class UpDateEntity
    {
        private string md5_key;
        /// <summary>
        /// Kept as text, so any numeric use has to parse it first.
        /// </summary>
        private string startAddress_key;
        private string url_key;
        /// <summary>
        /// Raw file bytes, held by reference, so changing the array after assignment also changes
        /// what this entity holds.
        /// </summary>
        private byte[] fData_key;
        private byte[] fInfo_key;
        public string md5
        {
            set { md5_key = value; }
            get { return md5_key; }
        }

        public string startAddress
        {
            set { startAddress_key = value; }
            get { return startAddress_key; }
        }

        public string url
        {
            set { url_key = value; }
            get { return url_key; }
        }

        public byte[] fData
        {
            set { fData_key = value; }
            get { return fData_key; }
        }

        public byte[] fInfo
        {
            set { fInfo_key = value; }
            get { return fInfo_key; }
        }

    }

    /// <summary>
    /// Internal and field-only, unlike the public property-based types above.
    /// </summary>
    class UpdateResultEntity
    {
        public string devVersion;//当前更新至设备序列
        public string devid;//devid
        public int result;//返回值
    }
}
