/*
 * Holds the module's display texts as named string properties and builds a loaded instance through
 * the base class's loader. Init creates a fresh LangString, passes it with a resource name to the
 * generic Init of LangStringBase, and returns that call's result cast back to LangString. Each
 * property reads and writes only its own private field. The members therefore share no state and
 * can be read or assigned in any order. Init never touches the object it is called on, so callers
 * must keep and use the instance it returns.
 */
using DataType;


namespace ObdModule
{
    /// <summary>
    /// Container for the display texts of this module. Every text is a plain string
    /// property backed by a private field, and nothing in this class gives a field a value. Any
    /// text the loader does not fill stays null, so callers that format or show these strings must
    /// handle null.
    /// </summary>
    public class LangString : LangStringBase
    {
        /// <summary>
        /// No field below has an initializer, so every new instance starts with each of them set to
        /// the CLR default for a reference field. Each field is read and written only by the one
        /// property paired with it. Adding a text therefore takes one new field plus one property
        /// whose get returns it and whose set stores into it.
        /// </summary>
        private string _femVin;
        private string _femECU;
        private string _isnWriteFinish;
        private string _recogniting;
        private string _inputCorrectIsn;
        private string _bwmIsnRW;
        private string _ecuRecogniting;
        private string _readIsn;
        private string _drawingView;
        private string _inputIsn;
        private string _writeIsn;
        private string _dataWritefinish;
        private string _checkingData;
        private string _checkSuccess;
        private string _authoring;
        private string _checkError;
        private string _femInitFinish;
        private string _authorSuccess;
        private string _rebootEvnodor32;
        private string _checkAuhorState;
        private string _checkCalcError;
        private string _authorFinish;
        private string _repairFile;
        private string _connetObd;
        private string _hint;
        private string _upgradeLastVersion;
        private string _loadingData;
        private string _writingData;
        private string _haveApply;
        private string _evnodor32IdError;
        private string _canAuhor;
        private string _fielPreparation;
        private string _unAuthorHint;
        private string _unknownError;
        private string _fileDown;
        private string _dataError;
        private string _fieldError;
        private string _diagramView;
        private string _checkAuthor;
        private string _startAuthor;
        /// <summary>
        /// The public property for this field is hbOBD, and C# names are case-sensitive. Callers
        /// must use that exact spelling; a differently cased name such as hbObd does not compile
        /// against this class.
        /// </summary>
        private string _hbOBD;
        private string _version;
        private string _btversion;
        private string _obdVoltage;
        private string _sn;
        private string _keyStatus;
        private string _svtInfo;
        private string _functionalAction;
        private string _evnodor32;
        private string _suthorStatus;
        private string _modelInfo;
        private string _modelType;
        private string _preprocessing;
        private string _keyInfo;
        private string _keyRate;
        private string _mileage;
        private string _actionHistory;
        private string _actionHint;
        private string _readModelInfo;
        private string _backupData;
        private string _backupEEPROM;
        private string _programmeModel;
        private string _reEEPROM;
        private string _reCodeData;
        private string _keyAdd;
        private string _keyUsing;
        private string _keyForbidden;
        private string _keyDelete;
        private string _femMileageRe;
        private string _femRepair;
        private string _ecuRW;
        private string _obdOld;
        private string _initfinish;
        private string _obdInitFinish;
        private string _readEvnodor32Info;
        private string _evnodor32Connect;
        private string _authored;
        private string _unAuthor;
        private string _acttionFinish;
        private string _fileSaveError;
        private string _codeDataWriteFinish;
        private string _readWordKeyFinish;
        private string _learnKeyFinish;
        private string _keyHasDelete;
        private string _forbiddenKeyFinish;
        private string _startKeyFinish;
        private string _femProgramme;
        private string _femProgrammeFinish;
        private string _femReMileageFinish;
        private string _startKeies;
        private string _waiting;
        private string _keyForbiddening;
        private string _keyDeleting;
        private string _obdDisconnet;
        private string _hasUse;
        private string _hasForbidden;
        private string _femHint1;
        private string _femHint2;
        private string _unknown;
        private string _noRate;
        private string _unRate;
        private string _disconnect;
        private string _devDisconnect;
        private string _startBackupCode;
        private string _selectFileName;
        private string _startReCodeData;
        private string _cancellReCode;
        private string _readFileError;
        private string _selectKey;
        private string _keyHint1;
        private string _keyHint2;
        private string _femHint3;
        private string _cancellProgramme;
        private string _programmeTimeout;
        private string _femHint4;
        /// <summary>
        /// _version, _btversion and _swVersion are three independent fields behind three
        /// properties. Assigning any one of them leaves the other two as they were, and nothing
        /// here copies one into another as a fallback.
        /// </summary>
        private string _swVersion;
        private string _fileCheckError;
        private string _mKey;
        private string _initing;
        private string _unfinish;
        private string _isfinish;
        private string _sdataWrite;
        private string _femHint5;
        private string _readCodeFinish;
        private string _repairNoClose;
        private string _repairIsClose;
        private string _selectCorrectFile;
        private string _fileNameError;
        private string _repairing;
        private string _fielError;
        private string _repairSuccess;
        private string _repairTimeout;
        private string _ungetName;
        private string _backupSuccess;
        private string _backupError;
        private string _fileDataError;
        private string _selectCurentFile;
        private string _fem95128;
        private string _unknownFile;
        private string _fieldLength;
        private string _fieldName;
        private string _fieldIsdown;
        /// <summary>
        /// The property paired with this field is named btn_startup, not btnStartup. This is one of
        /// the places where the public name does not match the field name minus its underscore.
        /// </summary>
        private string _btnStartup;
        private string _bdc95256;
        private string _readOrEEPROM;
        private string _writeServerModel;
        private string _maekServerModel;
        private string _actionStem;
        private string _reorEEPROM;
        private string _actionStem2;
        private string _reEEPROMing;
        private string _originalCar;
        private string _savePath;
        private string _rcrerror;
        private string _writingServerdata;
        private string _serverWriteFinish;
        private string _recarFinish;
        private string _serverWriteError;
        private string _recarWriteError;
        private string _checkChip;
        private string _fielLengError;
        private string _fileTypeis;
        private string _isContiniue;
        private string _sdWriteFinish;
        private string _upgrateFinish;
        private string _ungetVersion;
        private string _lastNew;
        private string _obdIsClose;
        private string _curentID;
        private string _curentKeypwd;
        private string _curentKeyansy;
        private string _learNewKye;
        private string _learnHint1;
        private string _learnHint2;
        private string _workType;
        private string _inputIsnType;
        private string _obdReboot;
        private string _updateHint;
        private string _carApps;
        /// <summary>
        /// Last of the backing fields. A text added after it needs its own property further down,
        /// because nothing in the class reaches a field by position or by key.
        /// </summary>
        private string _writeDataError;
        /// <summary>
        /// Init is an instance method, but it neither reads nor writes this. In var lang = new
        /// LangString().Init(); the first object keeps all its texts unset and only lang holds what
        /// the loader produced. Each call builds another new LangString for the loader, so two
        /// calls hand it two distinct objects even if the loader then returns a shared one.
        /// </summary>
        public LangString Init()
        {
            // The new instance is only the target passed to the base loader, whose result may or
            // may not be the same object.
            // The cast assumes the base Init returns a LangString. Any other type throws
            // InvalidCastException here, and a null result passes through as null. The base Init
            // appends the language code to this resource name.
            return (LangString)Init<LangString>(new LangString(), "LangStringZh");
        }
        /// <summary>
        /// Every text property from here on follows the same pattern. Get returns the field exactly
        /// as stored, and set stores the value exactly as given. Nothing trims the value, falls
        /// back to another text or loads anything at read time, so a read costs one field access.
        /// </summary>
        public string femVin
        {
            // Returns the stored reference. Strings are immutable, so a caller holding the result
            // cannot change the text kept here. A later assignment to femVin does not alter a
            // string that was read before it.
            get
            {
                return _femVin;
            }
            // Keeps null and empty apart. After femVin = "" the text compares unequal to null,
            // while after femVin = null it compares equal. The setter raises no event of its own,
            // so anything that already showed the old text keeps showing it until it reads the
            // property again.
            set
            {
                _femVin = value;
            }
        }
        public string femECU
        {
            get
            {
                return _femECU;
            }
            set
            {
                _femECU = value;
            }
        }
        /// <summary>
        /// isnWriteFinish, dataWritefinish and codeDataWriteFinish are unrelated slots. A caller
        /// picks one by name, and assigning one does not fill the others.
        /// </summary>
        public string isnWriteFinish
        {
            get
            {
                return _isnWriteFinish;
            }
            set
            {
                _isnWriteFinish = value;
            }
        }
        /// <summary>
        /// Concatenation treats a null operand as empty. With recogniting unset, recogniting +
        /// "..." gives "..." rather than throwing, so a missing text shows up only as a shorter
        /// message.
        /// </summary>
        public string recogniting
        {
            get
            {
                return _recogniting;
            }
            set
            {
                _recogniting = value;
            }
        }
        public string inputCorrectIsn
        {
            get
            {
                return _inputCorrectIsn;
            }
            set
            {
                _inputCorrectIsn = value;
            }
        }
        /// <summary>
        /// bwmIsnRW has its own field, just like readIsn, writeIsn, inputIsn, inputCorrectIsn and
        /// inputIsnType. Writing any of these changes only that one property.
        /// </summary>
        public string bwmIsnRW
        {
            get
            {
                return _bwmIsnRW;
            }
            set
            {
                _bwmIsnRW = value;
            }
        }
        public string ecuRecogniting
        {
            get
            {
                return _ecuRecogniting;
            }
            set
            {
                _ecuRecogniting = value;
            }
        }
        public string readIsn
        {
            get
            {
                return _readIsn;
            }
            set
            {
                _readIsn = value;
            }
        }
        public string drawingView
        {
            get
            {
                return _drawingView;
            }
            set
            {
                _drawingView = value;
            }
        }
        public string inputIsn
        {
            get
            {
                return _inputIsn;
            }
            set
            {
                _inputIsn = value;
            }
        }
        public string writeIsn
        {
            get
            {
                return _writeIsn;
            }
            set
            {
                _writeIsn = value;
            }
        }
        public string dataWritefinish
        {
            get
            {
                return _dataWritefinish;
            }
            set
            {
                _dataWritefinish = value;
            }
        }
        public string checkingData
        {
            get
            {
                return _checkingData;
            }
            set
            {
                _checkingData = value;
            }
        }
        /// <summary>
        /// checkSuccess and checkError are separate fields. Code that chooses between them on a
        /// result flag gets null for whichever one the loader left unset, even if the other holds
        /// text.
        /// </summary>
        public string checkSuccess
        {
            get
            {
                return _checkSuccess;
            }
            set
            {
                _checkSuccess = value;
            }
        }
        public string authoring
        {
            get
            {
                return _authoring;
            }
            set
            {
                _authoring = value;
            }
        }
        /// <summary>
        /// Passing this text as a format string to string.Format while it is null throws
        /// ArgumentNullException. For example, string.Format(lang.checkError, 3) fails when
        /// checkError was never assigned. If the text has no {0} placeholder, the argument 3 is
        /// ignored and the text comes back unchanged.
        /// </summary>
        public string checkError
        {
            get
            {
                return _checkError;
            }
            set
            {
                _checkError = value;
            }
        }
        public string femInitFinish
        {
            get
            {
                return _femInitFinish;
            }
            set
            {
                _femInitFinish = value;
            }
        }
        /// <summary>
        /// authorSuccess, authorFinish, authored, authoring and startAuthor are five independent
        /// members. No getter derives one from another, so each must be assigned before it reads as
        /// anything but null.
        /// </summary>
        public string authorSuccess
        {
            get
            {
                return _authorSuccess;
            }
            set
            {
                _authorSuccess = value;
            }
        }
        public string rebootEvnodor32
        {
            get
            {
                return _rebootEvnodor32;
            }
            set
            {
                _rebootEvnodor32 = value;
            }
        }
        /// <summary>
        /// The name checkAuhorState is used exactly as spelled. A caller written against
        /// checkAuthorState refers to a different member: that name is not declared in this class,
        /// so it does not compile here.
        /// </summary>
        public string checkAuhorState
        {
            get
            {
                return _checkAuhorState;
            }
            set
            {
                _checkAuhorState = value;
            }
        }
        public string checkCalcError
        {
            get
            {
                return _checkCalcError;
            }
            set
            {
                _checkCalcError = value;
            }
        }
        public string authorFinish
        {
            get
            {
                return _authorFinish;
            }
            set
            {
                _authorFinish = value;
            }
        }
        public string repairFile
        {
            get
            {
                return _repairFile;
            }
            set
            {
                _repairFile = value;
            }
        }
        public string connetObd
        {
            get
            {
                return _connetObd;
            }
            set
            {
                _connetObd = value;
            }
        }
        /// <summary>
        /// Calling a member on the result, such as hint.Length or hint.Replace, throws
        /// NullReferenceException while the text is unset, because the getter returns the field
        /// with no substitute value.
        /// </summary>
        public string hint
        {
            get
            {
                return _hint;
            }
            set
            {
                _hint = value;
            }
        }
        public string upgradeLastVersion
        {
            get
            {
                return _upgradeLastVersion;
            }
            set
            {
                _upgradeLastVersion = value;
            }
        }
        public string loadingData
        {
            get
            {
                return _loadingData;
            }
            set
            {
                _loadingData = value;
            }
        }
        public string writingData
        {
            get
            {
                return _writingData;
            }
            set
            {
                _writingData = value;
            }
        }
        /// <summary>
        /// haveApply is a plain stored text. Reading it does not check or change any state of the
        /// module; it only returns whatever string was last assigned.
        /// </summary>
        public string haveApply
        {
            get
            {
                return _haveApply;
            }
            set
            {
                _haveApply = value;
            }
        }
        public string evnodor32IdError
        {
            get
            {
                return _evnodor32IdError;
            }
            set
            {
                _evnodor32IdError = value;
            }
        }
        public string canAuhor
        {
            get
            {
                return _canAuhor;
            }
            set
            {
                _canAuhor = value;
            }
        }
        /// <summary>
        /// fielPreparation, fielError and fielLengError are used exactly as spelled. fileDataError,
        /// fileNameError and fileCheckError are further separate members, with no shared storage
        /// between any of them.
        /// </summary>
        public string fielPreparation
        {
            get
            {
                return _fielPreparation;
            }
            set
            {
                _fielPreparation = value;
            }
        }
        /// <summary>
        /// The public name starts with a capital U while its field is _unAuthorHint, and most
        /// neighbouring properties start lower-case. Any code that finds properties by exact name
        /// has to use UnAuthorHint here.
        /// </summary>
        public string UnAuthorHint
        {
            get
            {
                return _unAuthorHint;
            }
            set
            {
                _unAuthorHint = value;
            }
        }
        /// <summary>
        /// UnknownError also starts with a capital letter, and it is distinct from unknown and
        /// unknownFile further down. The three hold separate texts, and a null in one does not
        /// affect the others.
        /// </summary>
        public string UnknownError
        {
            get
            {
                return _unknownError;
            }
            set
            {
                _unknownError = value;
            }
        }
        public string fileDown
        {
            get
            {
                return _fileDown;
            }
            set
            {
                _fileDown = value;
            }
        }
        public string dataError
        {
            get
            {
                return _dataError;
            }
            set
            {
                _dataError = value;
            }
        }
        public string fieldError
        {
            get
            {
                return _fieldError;
            }
            set
            {
                _fieldError = value;
            }
        }
        public string diagramView
        {
            get
            {
                return _diagramView;
            }
            set
            {
                _diagramView = value;
            }
        }
        public string checkAuthor
        {
            get
            {
                return _checkAuthor;
            }
            set
            {
                _checkAuthor = value;
            }
        }
        public string startAuthor
        {
            get
            {
                return _startAuthor;
            }
            set
            {
                _startAuthor = value;
            }
        }
        public string hbOBD
        {
            get
            {
                return _hbOBD;
            }
            set
            {
                _hbOBD = value;
            }
        }



        /// <summary>
        /// An interpolated string renders a null text as nothing. With version unset and v = "2.1",
        /// $"{lang.version} {v}" gives " 2.1" with a leading space, so a missing text goes
        /// unnoticed in this path.
        /// </summary>
        public string version
        {
            get
            {
                return _version;
            }
            set
            {
                _version = value;
            }
        }
        public string btversion
        {
            get
            {
                return _btversion;
            }
            set
            {
                _btversion = value;
            }
        }
        /// <summary>
        /// string.Format(lang.obdVoltage, 12.6) throws ArgumentNullException while obdVoltage is
        /// unset. Once it holds text without a placeholder, the value 12.6 is silently dropped.
        /// </summary>
        public string obdVoltage
        {
            get
            {
                return _obdVoltage;
            }
            set
            {
                _obdVoltage = value;
            }
        }
        public string sn
        {
            get
            {
                return _sn;
            }
            set
            {
                _sn = value;
            }
        }
        public string keyStatus
        {
            get
            {
                return _keyStatus;
            }
            set
            {
                _keyStatus = value;
            }
        }
        public string svtInfo
        {
            get
            {
                return _svtInfo;
            }
            set
            {
                _svtInfo = value;
            }
        }
        /// <summary>
        /// functionalAction, actionHistory, actionHint, actionStem and actionStem2 are stored
        /// independently. Changing one at run time affects only later reads of that same property.
        /// </summary>
        public string functionalAction
        {
            get
            {
                return _functionalAction;
            }
            set
            {
                _functionalAction = value;
            }
        }
        public string evnodor32
        {
            get
            {
                return _evnodor32;
            }
            set
            {
                _evnodor32 = value;
            }
        }
        public string suthorStatus
        {
            get
            {
                return _suthorStatus;
            }
            set
            {
                _suthorStatus = value;
            }
        }
        public string modelInfo
        {
            get
            {
                return _modelInfo;
            }
            set
            {
                _modelInfo = value;
            }
        }
        public string modelType
        {
            get
            {
                return _modelType;
            }
            set
            {
                _modelType = value;
            }
        }
        public string preprocessing
        {
            get
            {
                return _preprocessing;
            }
            set
            {
                _preprocessing = value;
            }
        }
        public string keyInfo
        {
            get
            {
                return _keyInfo;
            }
            set
            {
                _keyInfo = value;
            }
        }
        public string keyRate
        {
            get
            {
                return _keyRate;
            }
            set
            {
                _keyRate = value;
            }
        }
        /// <summary>
        /// The public name is Mileage with a capital M, over the field _mileage. femMileageRe and
        /// femReMileageFinish are separate members that share no storage with it.
        /// </summary>
        public string Mileage
        {
            get
            {
                return _mileage;
            }
            set
            {
                _mileage = value;
            }
        }
        public string actionHistory
        {
            get
            {
                return _actionHistory;
            }
            set
            {
                _actionHistory = value;
            }
        }
        public string actionHint
        {
            get
            {
                return _actionHint;
            }
            set
            {
                _actionHint = value;
            }
        }
        public string readModelInfo
        {
            get
            {
                return _readModelInfo;
            }
            set
            {
                _readModelInfo = value;
            }
        }
        public string backupData
        {
            get
            {
                return _backupData;
            }
            set
            {
                _backupData = value;
            }
        }
        public string backupEEPROM
        {
            get
            {
                return _backupEEPROM;
            }
            set
            {
                _backupEEPROM = value;
            }
        }
        public string programmeModel
        {
            get
            {
                return _programmeModel;
            }
            set
            {
                _programmeModel = value;
            }
        }


        /// <summary>
        /// Five members have EEPROM in their names: backupEEPROM, reEEPROM, readOrEEPROM,
        /// reorEEPROM and reEEPROMing. Each has its own field, and none of them reads another.
        /// </summary>
        public string reEEPROM
        {
            get
            {
                return _reEEPROM;
            }
            set
            {
                _reEEPROM = value;
            }
        }
        public string reCodeData
        {
            get
            {
                return _reCodeData;
            }
            set
            {
                _reCodeData = value;
            }
        }
        /// <summary>
        /// keyAdd, keyUsing, keyForbidden and keyDelete are four separate texts. Code that maps a
        /// key action to one of them must name the property directly, because the class offers no
        /// lookup from an action to a text.
        /// </summary>
        public string keyAdd
        {
            get
            {
                return _keyAdd;
            }
            set
            {
                _keyAdd = value;
            }
        }
        public string keyUsing
        {
            get
            {
                return _keyUsing;
            }
            set
            {
                _keyUsing = value;
            }
        }
        public string keyForbidden
        {
            get
            {
                return _keyForbidden;
            }
            set
            {
                _keyForbidden = value;
            }
        }
        public string keyDelete
        {
            get
            {
                return _keyDelete;
            }
            set
            {
                _keyDelete = value;
            }
        }
        public string femMileageRe
        {
            get
            {
                return _femMileageRe;
            }
            set
            {
                _femMileageRe = value;
            }
        }
        public string femRepair
        {
            get
            {
                return _femRepair;
            }
            set
            {
                _femRepair = value;
            }
        }
        public string ecuRW
        {
            get
            {
                return _ecuRW;
            }
            set
            {
                _ecuRW = value;
            }
        }
        public string obdOld
        {
            get
            {
                return _obdOld;
            }
            set
            {
                _obdOld = value;
            }
        }
        /// <summary>
        /// initfinish, obdInitFinish and femInitFinish are three different slots. The getters do
        /// not compare the names case-insensitively or fall back from one to another.
        /// </summary>
        public string initfinish
        {
            get
            {
                return _initfinish;
            }
            set
            {
                _initfinish = value;
            }
        }
        public string obdInitFinish
        {
            get
            {
                return _obdInitFinish;
            }
            set
            {
                _obdInitFinish = value;
            }
        }
        public string readEvnodor32Info
        {
            get
            {
                return _readEvnodor32Info;
            }
            set
            {
                _readEvnodor32Info = value;
            }
        }
        public string evnodor32Connect
        {
            get
            {
                return _evnodor32Connect;
            }
            set
            {
                _evnodor32Connect = value;
            }
        }
        public string authored
        {
            get
            {
                return _authored;
            }
            set
            {
                _authored = value;
            }
        }
        /// <summary>
        /// authored and UnAuthor are independent, and note the capital U here. Either can be set
        /// without the other, so a status line that switches between them by a flag may show null
        /// for the one the loader skipped.
        /// </summary>
        public string UnAuthor
        {
            get
            {
                return _unAuthor;
            }
            set
            {
                _unAuthor = value;
            }
        }
        public string acttionFinish
        {
            get
            {
                return _acttionFinish;
            }
            set
            {
                _acttionFinish = value;
            }
        }
        public string fileSaveError
        {
            get
            {
                return _fileSaveError;
            }
            set
            {
                _fileSaveError = value;
            }
        }
        public string codeDataWriteFinish
        {
            get
            {
                return _codeDataWriteFinish;
            }
            set
            {
                _codeDataWriteFinish = value;
            }
        }
        public string readWordKeyFinish
        {
            get
            {
                return _readWordKeyFinish;
            }
            set
            {
                _readWordKeyFinish = value;
            }
        }
        public string learnKeyFinish
        {
            get
            {
                return _learnKeyFinish;
            }
            set
            {
                _learnKeyFinish = value;
            }
        }
        public string keyHasDelete
        {
            get
            {
                return _keyHasDelete;
            }
            set
            {
                _keyHasDelete = value;
            }
        }
        public string forbiddenKeyFinish
        {
            get
            {
                return _forbiddenKeyFinish;
            }
            set
            {
                _forbiddenKeyFinish = value;
            }
        }
        public string startKeyFinish
        {
            get
            {
                return _startKeyFinish;
            }
            set
            {
                _startKeyFinish = value;
            }
        }
        public string femProgramme
        {
            get
            {
                return _femProgramme;
            }
            set
            {
                _femProgramme = value;
            }
        }
        public string femProgrammeFinish
        {
            get
            {
                return _femProgrammeFinish;
            }
            set
            {
                _femProgrammeFinish = value;
            }
        }
        public string femReMileageFinish
        {
            get
            {
                return _femReMileageFinish;
            }
            set
            {
                _femReMileageFinish = value;
            }
        }
        public string startKeies
        {
            get
            {
                return _startKeies;
            }
            set
            {
                _startKeies = value;
            }
        }
        /// <summary>
        /// Reads and writes of a string reference are atomic in .NET, so a reader on another thread
        /// sees the old or the new text, never a mix. There is no lock, however, so two assignments
        /// to different properties carry no ordering guarantee between threads.
        /// </summary>
        public string waiting
        {
            get
            {
                return _waiting;
            }
            set
            {
                _waiting = value;
            }
        }
        public string keyForbiddening
        {
            get
            {
                return _keyForbiddening;
            }
            set
            {
                _keyForbiddening = value;
            }
        }
        public string keyDeleting
        {
            get
            {
                return _keyDeleting;
            }
            set
            {
                _keyDeleting = value;
            }
        }
        /// <summary>
        /// obdDisconnet, disconnect and devDisconnect are three distinct members. Assigning
        /// disconnect does not fill the other two, and each getter returns only its own field.
        /// </summary>
        public string obdDisconnet
        {
            get
            {
                return _obdDisconnet;
            }
            set
            {
                _obdDisconnet = value;
            }
        }
        public string hasUse
        {
            get
            {
                return _hasUse;
            }
            set
            {
                _hasUse = value;
            }
        }
        public string hasForbidden
        {
            get
            {
                return _hasForbidden;
            }
            set
            {
                _hasForbidden = value;
            }
        }
        /// <summary>
        /// femHint1 through femHint5 are five separate properties, not an array. Showing them in
        /// sequence means naming each one, and adding a sixth needs a new field and property, since
        /// nothing here indexes them.
        /// </summary>
        public string femHint1
        {
            get
            {
                return _femHint1;
            }
            set
            {
                _femHint1 = value;
            }
        }
        public string femHint2
        {
            get
            {
                return _femHint2;
            }
            set
            {
                _femHint2 = value;
            }
        }
        public string unknown
        {
            get
            {
                return _unknown;
            }
            set
            {
                _unknown = value;
            }
        }
        public string noRate
        {
            get
            {
                return _noRate;
            }
            set
            {
                _noRate = value;
            }
        }
        public string unRate
        {
            get
            {
                return _unRate;
            }
            set
            {
                _unRate = value;
            }
        }
        public string disconnect
        {
            get
            {
                return _disconnect;
            }
            set
            {
                _disconnect = value;
            }
        }
        public string devDisconnect
        {
            get
            {
                return _devDisconnect;
            }
            set
            {
                _devDisconnect = value;
            }
        }
        public string startBackupCode
        {
            get
            {
                return _startBackupCode;
            }
            set
            {
                _startBackupCode = value;
            }
        }
        public string selectFileName
        {
            get
            {
                return _selectFileName;
            }
            set
            {
                _selectFileName = value;
            }
        }
        public string startReCodeData
        {
            get
            {
                return _startReCodeData;
            }
            set
            {
                _startReCodeData = value;
            }
        }
        public string cancellReCode
        {
            get
            {
                return _cancellReCode;
            }
            set
            {
                _cancellReCode = value;
            }
        }
        public string readFileError
        {
            get
            {
                return _readFileError;
            }
            set
            {
                _readFileError = value;
            }
        }
        public string selectKey
        {
            get
            {
                return _selectKey;
            }
            set
            {
                _selectKey = value;
            }
        }
        /// <summary>
        /// keyHint1 and keyHint2, like learnHint1 and learnHint2 further down, are independent
        /// pairs. A caller that joins two of them with + gets just the other text when one is null.
        /// </summary>
        public string keyHint1
        {
            get
            {
                return _keyHint1;
            }
            set
            {
                _keyHint1 = value;
            }
        }
        public string keyHint2
        {
            get
            {
                return _keyHint2;
            }
            set
            {
                _keyHint2 = value;
            }
        }
        public string femHint3
        {
            get
            {
                return _femHint3;
            }
            set
            {
                _femHint3 = value;
            }
        }
        public string cancellProgramme
        {
            get
            {
                return _cancellProgramme;
            }
            set
            {
                _cancellProgramme = value;
            }
        }
        public string programmeTimeout
        {
            get
            {
                return _programmeTimeout;
            }
            set
            {
                _programmeTimeout = value;
            }
        }
        public string femHint4
        {
            get
            {
                return _femHint4;
            }
            set
            {
                _femHint4 = value;
            }
        }
        public string swVersion
        {
            get
            {
                return _swVersion;
            }
            set
            {
                _swVersion = value;
            }
        }
        public string fileCheckError
        {
            get
            {
                return _fileCheckError;
            }
            set
            {
                _fileCheckError = value;
            }
        }
        public string mKey
        {
            get
            {
                return _mKey;
            }
            set
            {
                _mKey = value;
            }
        }
        public string initing
        {
            get
            {
                return _initing;
            }
            set
            {
                _initing = value;
            }
        }
        public string unfinish
        {
            get
            {
                return _unfinish;
            }
            set
            {
                _unfinish = value;
            }
        }
        /// <summary>
        /// isfinish and unfinish are stored separately. A caller that picks one by a boolean gets
        /// exactly the text assigned to that property, and neither getter checks whether the other
        /// was set.
        /// </summary>
        public string isfinish
        {
            get
            {
                return _isfinish;
            }
            set
            {
                _isfinish = value;
            }
        }
        public string sdataWrite
        {
            get
            {
                return _sdataWrite;
            }
            set
            {
                _sdataWrite = value;
            }
        }
        public string femHint5
        {
            get
            {
                return _femHint5;
            }
            set
            {
                _femHint5 = value;
            }
        }
        public string readCodeFinish
        {
            get
            {
                return _readCodeFinish;
            }
            set
            {
                _readCodeFinish = value;
            }
        }
        /// <summary>
        /// repairNoClose and repairIsClose each hold their own text, beside repairing,
        /// repairSuccess and repairTimeout. Changing one at run time affects only that property's
        /// later reads.
        /// </summary>
        public string repairNoClose
        {
            get
            {
                return _repairNoClose;
            }
            set
            {
                _repairNoClose = value;
            }
        }
        public string repairIsClose
        {
            get
            {
                return _repairIsClose;
            }
            set
            {
                _repairIsClose = value;
            }
        }
        public string selectCorrectFile
        {
            get
            {
                return _selectCorrectFile;
            }
            set
            {
                _selectCorrectFile = value;
            }
        }
        public string fileNameError
        {
            get
            {
                return _fileNameError;
            }
            set
            {
                _fileNameError = value;
            }
        }
        public string repairing
        {
            get
            {
                return _repairing;
            }
            set
            {
                _repairing = value;
            }
        }
        public string fielError
        {
            get
            {
                return _fielError;
            }
            set
            {
                _fielError = value;
            }
        }
        public string repairSuccess
        {
            get
            {
                return _repairSuccess;
            }
            set
            {
                _repairSuccess = value;
            }
        }
        public string repairTimeout
        {
            get
            {
                return _repairTimeout;
            }
            set
            {
                _repairTimeout = value;
            }
        }
        /// <summary>
        /// ungetName and ungetVersion are separate fields. Reading one has no side effect on the
        /// other or on any state outside this object.
        /// </summary>
        public string ungetName
        {
            get
            {
                return _ungetName;
            }
            set
            {
                _ungetName = value;
            }
        }
        public string backupSuccess
        {
            get
            {
                return _backupSuccess;
            }
            set
            {
                _backupSuccess = value;
            }
        }
        public string backupError
        {
            get
            {
                return _backupError;
            }
            set
            {
                _backupError = value;
            }
        }
        public string fileDataError
        {
            get
            {
                return _fileDataError;
            }
            set
            {
                _fileDataError = value;
            }
        }
        public string selectCurentFile
        {
            get
            {
                return _selectCurentFile;
            }
            set
            {
                _selectCurentFile = value;
            }
        }
        /// <summary>
        /// The digits are part of the member name only. This class never parses or compares them,
        /// and fem95128 shares no field with femVin, femECU or the other fem texts.
        /// </summary>
        public string fem95128
        {
            get
            {
                return _fem95128;
            }
            set
            {
                _fem95128 = value;
            }
        }
        public string unknownFile
        {
            get
            {
                return _unknownFile;
            }
            set
            {
                _unknownFile = value;
            }
        }
        public string fieldLength
        {
            get
            {
                return _fieldLength;
            }
            set
            {
                _fieldLength = value;
            }
        }
        public string fieldName
        {
            get
            {
                return _fieldName;
            }
            set
            {
                _fieldName = value;
            }
        }
        public string fieldIsdown
        {
            get
            {
                return _fieldIsdown;
            }
            set
            {
                _fieldIsdown = value;
            }
        }
        /// <summary>
        /// This is the only property in the class whose name contains an underscore. Renaming it to
        /// match its field _btnStartup would change the public name and break every caller compiled
        /// against btn_startup.
        /// </summary>
        public string btn_startup
        {
            get
            {
                return _btnStartup;
            }
            set
            {
                _btnStartup = value;
            }
        }
        /// <summary>
        /// Like fem95128, the digits here are just part of the name. The property stores and
        /// returns a single string exactly as assigned.
        /// </summary>
        public string bdc95256
        {
            get
            {
                return _bdc95256;
            }
            set
            {
                _bdc95256 = value;
            }
        }
        public string readOrEEPROM
        {
            get
            {
                return _readOrEEPROM;
            }
            set
            {
                _readOrEEPROM = value;
            }
        }
        public string writeServerModel
        {
            get
            {
                return _writeServerModel;
            }
            set
            {
                _writeServerModel = value;
            }
        }
        public string maekServerModel
        {
            get
            {
                return _maekServerModel;
            }
            set
            {
                _maekServerModel = value;
            }
        }
        public string actionStem
        {
            get
            {
                return _actionStem;
            }
            set
            {
                _actionStem = value;
            }
        }
        public string reorEEPROM
        {
            get
            {
                return _reorEEPROM;
            }
            set
            {
                _reorEEPROM = value;
            }
        }
        /// <summary>
        /// actionStem and actionStem2 are two independent texts with no numbering logic behind
        /// them. A third would need its own field and property.
        /// </summary>
        public string actionStem2
        {
            get
            {
                return _actionStem2;
            }
            set
            {
                _actionStem2 = value;
            }
        }
        public string reEEPROMing
        {
            get
            {
                return _reEEPROMing;
            }
            set
            {
                _reEEPROMing = value;
            }
        }
        public string originalCar
        {
            get
            {
                return _originalCar;
            }
            set
            {
                _originalCar = value;
            }
        }
        public string savePath
        {
            get
            {
                return _savePath;
            }
            set
            {
                _savePath = value;
            }
        }
        /// <summary>
        /// rcrerror is all lower-case and must be used exactly as spelled. C# name matching is
        /// case-sensitive, so rcrError does not refer to this member.
        /// </summary>
        public string rcrerror
        {
            get
            {
                return _rcrerror;
            }
            set
            {
                _rcrerror = value;
            }
        }
        public string writingServerdata
        {
            get
            {
                return _writingServerdata;
            }
            set
            {
                _writingServerdata = value;
            }
        }
        /// <summary>
        /// serverWriteFinish and serverWriteError sit beside recarFinish and recarWriteError as
        /// four independent texts. Which of them a caller shows depends entirely on the caller's
        /// own outcome check.
        /// </summary>
        public string serverWriteFinish
        {
            get
            {
                return _serverWriteFinish;
            }
            set
            {
                _serverWriteFinish = value;
            }
        }
        public string recarFinish
        {
            get
            {
                return _recarFinish;
            }
            set
            {
                _recarFinish = value;
            }
        }
        public string serverWriteError
        {
            get
            {
                return _serverWriteError;
            }
            set
            {
                _serverWriteError = value;
            }
        }
        public string recarWriteError
        {
            get
            {
                return _recarWriteError;
            }
            set
            {
                _recarWriteError = value;
            }
        }
        public string checkChip
        {
            get
            {
                return _checkChip;
            }
            set
            {
                _checkChip = value;
            }
        }
        public string fielLengError
        {
            get
            {
                return _fielLengError;
            }
            set
            {
                _fielLengError = value;
            }
        }
        public string fileTypeis
        {
            get
            {
                return _fileTypeis;
            }
            set
            {
                _fileTypeis = value;
            }
        }
        public string isContiniue
        {
            get
            {
                return _isContiniue;
            }
            set
            {
                _isContiniue = value;
            }
        }
        public string sdWriteFinish
        {
            get
            {
                return _sdWriteFinish;
            }
            set
            {
                _sdWriteFinish = value;
            }
        }
        public string upgrateFinish
        {
            get
            {
                return _upgrateFinish;
            }
            set
            {
                _upgrateFinish = value;
            }
        }
        public string ungetVersion
        {
            get
            {
                return _ungetVersion;
            }
            set
            {
                _ungetVersion = value;
            }
        }
        public string lastNew
        {
            get
            {
                return _lastNew;
            }
            set
            {
                _lastNew = value;
            }
        }
        public string obdIsClose
        {
            get
            {
                return _obdIsClose;
            }
            set
            {
                _obdIsClose = value;
            }
        }
        /// <summary>
        /// curentID, curentKeypwd and curentKeyansy share only a name prefix. Each has its own
        /// field, and assigning one leaves the others unchanged.
        /// </summary>
        public string curentID
        {
            get
            {
                return _curentID;
            }
            set
            {
                _curentID = value;
            }
        }
        public string curentKeypwd
        {
            get
            {
                return _curentKeypwd;
            }
            set
            {
                _curentKeypwd = value;
            }
        }
        public string curentKeyansy
        {
            get
            {
                return _curentKeyansy;
            }
            set
            {
                _curentKeyansy = value;
            }
        }
        public string learNewKye
        {
            get
            {
                return _learNewKye;
            }
            set
            {
                _learNewKye = value;
            }
        }
        public string learnHint1
        {
            get
            {
                return _learnHint1;
            }
            set
            {
                _learnHint1 = value;
            }
        }
        public string learnHint2
        {
            get
            {
                return _learnHint2;
            }
            set
            {
                _learnHint2 = value;
            }
        }
        public string workType
        {
            get
            {
                return _workType;
            }
            set
            {
                _workType = value;
            }
        }
        public string inputIsnType
        {
            get
            {
                return _inputIsnType;
            }
            set
            {
                _inputIsnType = value;
            }
        }
        public string obdReboot
        {
            get
            {
                return _obdReboot;
            }
            set
            {
                _obdReboot = value;
            }
        }
        /// <summary>
        /// updateHint, upgradeLastVersion and upgrateFinish are separate members. A caller that
        /// shows one after another reads each property in turn, and none of them is derived from
        /// another.
        /// </summary>
        public string updateHint
        {
            get
            {
                return _updateHint;
            }
            set
            {
                _updateHint = value;
            }
        }
        public string carApps
        {
            get
            {
                return _carApps;
            }
            set
            {
                _carApps = value;
            }
        }
        /// <summary>
        /// Last text property. dataError, fileDataError and writeDataError each keep their own
        /// value, so a caller reporting a write failure must read this one by name.
        /// </summary>
        public string writeDataError
        {
            get
            {
                return _writeDataError;
            }
            set
            {
                _writeDataError = value;
            }
        }
        /// <summary>
        /// The parameterless constructor sets nothing, so an object built directly, as Init does
        /// before handing it to the loader, starts with every text null. An object initializer such
        /// as new LangString { hint = "x" } fills only the texts it names.
        /// </summary>
        public LangString()
        {
        }
    }
}
