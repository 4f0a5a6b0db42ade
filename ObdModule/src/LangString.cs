using System.Runtime.CompilerServices;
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
        /// Backing fields, one per text property. Each field is read and written only by its own
        /// property, so renaming a field only means updating that property.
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
        private string _writeDataError;
        /// <summary>
        /// Instance method that never reads or changes the current object. It always builds a fresh
        /// LangString, hands it to the base Init together with the resource name "LangStringZh",
        /// and returns what the base call gives back. Callers must use the returned object, because
        /// the instance they called Init on is left as it was.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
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
        /// Every property below follows one pattern: a get and a set that pass straight through to
        /// its backing field, with no check, trimming or default. Assigning null or an empty string
        /// is stored as given.
        /// </summary>
        public string femVin
        {
            // Marked NoInlining, like every accessor in this class, so the JIT keeps each get and
            // set as a real method call. New properties added here follow the same pattern.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _femVin;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _femVin = value;
            }
        }
        public string femECU
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _femECU;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _femECU = value;
            }
        }
        public string isnWriteFinish
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _isnWriteFinish;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _isnWriteFinish = value;
            }
        }
        public string recogniting
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _recogniting;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _recogniting = value;
            }
        }
        public string inputCorrectIsn
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _inputCorrectIsn;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _inputCorrectIsn = value;
            }
        }
        public string bwmIsnRW
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _bwmIsnRW;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _bwmIsnRW = value;
            }
        }
        public string ecuRecogniting
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _ecuRecogniting;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _ecuRecogniting = value;
            }
        }
        public string readIsn
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _readIsn;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _readIsn = value;
            }
        }
        public string drawingView
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _drawingView;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _drawingView = value;
            }
        }
        public string inputIsn
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _inputIsn;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _inputIsn = value;
            }
        }
        public string writeIsn
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _writeIsn;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _writeIsn = value;
            }
        }
        public string dataWritefinish
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _dataWritefinish;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _dataWritefinish = value;
            }
        }
        public string checkingData
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _checkingData;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _checkingData = value;
            }
        }
        public string checkSuccess
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _checkSuccess;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _checkSuccess = value;
            }
        }
        public string authoring
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _authoring;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _authoring = value;
            }
        }
        public string checkError
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _checkError;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _checkError = value;
            }
        }
        public string femInitFinish
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _femInitFinish;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _femInitFinish = value;
            }
        }
        public string authorSuccess
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _authorSuccess;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _authorSuccess = value;
            }
        }
        public string rebootEvnodor32
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _rebootEvnodor32;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _rebootEvnodor32 = value;
            }
        }
        public string checkAuhorState
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _checkAuhorState;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _checkAuhorState = value;
            }
        }
        public string checkCalcError
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _checkCalcError;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _checkCalcError = value;
            }
        }
        public string authorFinish
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _authorFinish;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _authorFinish = value;
            }
        }
        public string repairFile
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _repairFile;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _repairFile = value;
            }
        }
        public string connetObd
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _connetObd;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _connetObd = value;
            }
        }
        public string hint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _hint;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _hint = value;
            }
        }
        public string upgradeLastVersion
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _upgradeLastVersion;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _upgradeLastVersion = value;
            }
        }
        public string loadingData
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _loadingData;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _loadingData = value;
            }
        }
        public string writingData
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _writingData;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _writingData = value;
            }
        }
        public string haveApply
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _haveApply;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _haveApply = value;
            }
        }
        public string evnodor32IdError
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _evnodor32IdError;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _evnodor32IdError = value;
            }
        }
        public string canAuhor
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _canAuhor;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _canAuhor = value;
            }
        }
        public string fielPreparation
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _fielPreparation;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _fielPreparation = value;
            }
        }
        /// <summary>
        /// Starts with a capital letter, unlike most neighbours. Code that refers to this property
        /// by name must use this exact casing.
        /// </summary>
        public string UnAuthorHint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _unAuthorHint;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _unAuthorHint = value;
            }
        }
        /// <summary>
        /// Capitalised name, as above; its backing field is _unknownError.
        /// </summary>
        public string UnknownError
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _unknownError;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _unknownError = value;
            }
        }
        public string fileDown
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _fileDown;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _fileDown = value;
            }
        }
        public string dataError
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _dataError;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _dataError = value;
            }
        }
        public string fieldError
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _fieldError;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _fieldError = value;
            }
        }
        public string diagramView
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _diagramView;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _diagramView = value;
            }
        }
        public string checkAuthor
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _checkAuthor;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _checkAuthor = value;
            }
        }
        public string startAuthor
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _startAuthor;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _startAuthor = value;
            }
        }
        public string hbOBD
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _hbOBD;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _hbOBD = value;
            }
        }



        public string version
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _version;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _version = value;
            }
        }
        public string btversion
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _btversion;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _btversion = value;
            }
        }
        public string obdVoltage
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _obdVoltage;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _obdVoltage = value;
            }
        }
        public string sn
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _sn;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _sn = value;
            }
        }
        public string keyStatus
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _keyStatus;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _keyStatus = value;
            }
        }
        public string svtInfo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _svtInfo;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _svtInfo = value;
            }
        }
        public string functionalAction
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _functionalAction;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _functionalAction = value;
            }
        }
        public string evnodor32
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _evnodor32;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _evnodor32 = value;
            }
        }
        public string suthorStatus
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _suthorStatus;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _suthorStatus = value;
            }
        }
        public string modelInfo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _modelInfo;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _modelInfo = value;
            }
        }
        public string modelType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _modelType;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _modelType = value;
            }
        }
        public string preprocessing
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _preprocessing;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _preprocessing = value;
            }
        }
        public string keyInfo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _keyInfo;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _keyInfo = value;
            }
        }
        public string keyRate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _keyRate;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _keyRate = value;
            }
        }
        /// <summary>
        /// Capitalised property name over the lower-case field _mileage.
        /// </summary>
        public string Mileage
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _mileage;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _mileage = value;
            }
        }
        public string actionHistory
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _actionHistory;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _actionHistory = value;
            }
        }
        public string actionHint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _actionHint;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _actionHint = value;
            }
        }
        public string readModelInfo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _readModelInfo;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _readModelInfo = value;
            }
        }
        public string backupData
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _backupData;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _backupData = value;
            }
        }
        public string backupEEPROM
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _backupEEPROM;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _backupEEPROM = value;
            }
        }
        public string programmeModel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _programmeModel;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _programmeModel = value;
            }
        }


        public string reEEPROM
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _reEEPROM;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _reEEPROM = value;
            }
        }
        public string reCodeData
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _reCodeData;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _reCodeData = value;
            }
        }
        public string keyAdd
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _keyAdd;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _keyAdd = value;
            }
        }
        public string keyUsing
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _keyUsing;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _keyUsing = value;
            }
        }
        public string keyForbidden
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _keyForbidden;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _keyForbidden = value;
            }
        }
        public string keyDelete
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _keyDelete;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _keyDelete = value;
            }
        }
        public string femMileageRe
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _femMileageRe;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _femMileageRe = value;
            }
        }
        public string femRepair
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _femRepair;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _femRepair = value;
            }
        }
        public string ecuRW
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _ecuRW;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _ecuRW = value;
            }
        }
        public string obdOld
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _obdOld;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _obdOld = value;
            }
        }
        public string initfinish
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _initfinish;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _initfinish = value;
            }
        }
        public string obdInitFinish
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _obdInitFinish;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _obdInitFinish = value;
            }
        }
        public string readEvnodor32Info
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _readEvnodor32Info;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _readEvnodor32Info = value;
            }
        }
        public string evnodor32Connect
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _evnodor32Connect;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _evnodor32Connect = value;
            }
        }
        public string authored
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _authored;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _authored = value;
            }
        }
        /// <summary>
        /// Capitalised property name over the field _unAuthor.
        /// </summary>
        public string UnAuthor
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _unAuthor;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _unAuthor = value;
            }
        }
        public string acttionFinish
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _acttionFinish;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _acttionFinish = value;
            }
        }
        public string fileSaveError
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _fileSaveError;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _fileSaveError = value;
            }
        }
        public string codeDataWriteFinish
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _codeDataWriteFinish;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _codeDataWriteFinish = value;
            }
        }
        public string readWordKeyFinish
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _readWordKeyFinish;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _readWordKeyFinish = value;
            }
        }
        public string learnKeyFinish
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _learnKeyFinish;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _learnKeyFinish = value;
            }
        }
        public string keyHasDelete
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _keyHasDelete;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _keyHasDelete = value;
            }
        }
        public string forbiddenKeyFinish
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _forbiddenKeyFinish;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _forbiddenKeyFinish = value;
            }
        }
        public string startKeyFinish
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _startKeyFinish;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _startKeyFinish = value;
            }
        }
        public string femProgramme
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _femProgramme;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _femProgramme = value;
            }
        }
        public string femProgrammeFinish
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _femProgrammeFinish;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _femProgrammeFinish = value;
            }
        }
        public string femReMileageFinish
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _femReMileageFinish;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _femReMileageFinish = value;
            }
        }
        public string startKeies
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _startKeies;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _startKeies = value;
            }
        }
        public string waiting
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _waiting;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _waiting = value;
            }
        }
        public string keyForbiddening
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _keyForbiddening;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _keyForbiddening = value;
            }
        }
        public string keyDeleting
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _keyDeleting;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _keyDeleting = value;
            }
        }
        public string obdDisconnet
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _obdDisconnet;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _obdDisconnet = value;
            }
        }
        public string hasUse
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _hasUse;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _hasUse = value;
            }
        }
        public string hasForbidden
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _hasForbidden;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _hasForbidden = value;
            }
        }
        public string femHint1
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _femHint1;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _femHint1 = value;
            }
        }
        public string femHint2
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _femHint2;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _femHint2 = value;
            }
        }
        public string unknown
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _unknown;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _unknown = value;
            }
        }
        public string noRate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _noRate;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _noRate = value;
            }
        }
        public string unRate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _unRate;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _unRate = value;
            }
        }
        public string disconnect
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _disconnect;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _disconnect = value;
            }
        }
        public string devDisconnect
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _devDisconnect;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _devDisconnect = value;
            }
        }
        public string startBackupCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _startBackupCode;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _startBackupCode = value;
            }
        }
        public string selectFileName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _selectFileName;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _selectFileName = value;
            }
        }
        public string startReCodeData
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _startReCodeData;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _startReCodeData = value;
            }
        }
        public string cancellReCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _cancellReCode;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _cancellReCode = value;
            }
        }
        public string readFileError
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _readFileError;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _readFileError = value;
            }
        }
        public string selectKey
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _selectKey;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _selectKey = value;
            }
        }
        public string keyHint1
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _keyHint1;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _keyHint1 = value;
            }
        }
        public string keyHint2
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _keyHint2;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _keyHint2 = value;
            }
        }
        public string femHint3
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _femHint3;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _femHint3 = value;
            }
        }
        public string cancellProgramme
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _cancellProgramme;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _cancellProgramme = value;
            }
        }
        public string programmeTimeout
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _programmeTimeout;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _programmeTimeout = value;
            }
        }
        public string femHint4
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _femHint4;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _femHint4 = value;
            }
        }
        public string swVersion
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _swVersion;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _swVersion = value;
            }
        }
        public string fileCheckError
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _fileCheckError;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _fileCheckError = value;
            }
        }
        public string mKey
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _mKey;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _mKey = value;
            }
        }
        public string initing
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _initing;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _initing = value;
            }
        }
        public string unfinish
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _unfinish;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _unfinish = value;
            }
        }
        public string isfinish
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _isfinish;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _isfinish = value;
            }
        }
        public string sdataWrite
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _sdataWrite;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _sdataWrite = value;
            }
        }
        public string femHint5
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _femHint5;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _femHint5 = value;
            }
        }
        public string readCodeFinish
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _readCodeFinish;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _readCodeFinish = value;
            }
        }
        public string repairNoClose
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _repairNoClose;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _repairNoClose = value;
            }
        }
        public string repairIsClose
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _repairIsClose;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _repairIsClose = value;
            }
        }
        public string selectCorrectFile
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _selectCorrectFile;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _selectCorrectFile = value;
            }
        }
        public string fileNameError
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _fileNameError;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _fileNameError = value;
            }
        }
        public string repairing
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _repairing;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _repairing = value;
            }
        }
        public string fielError
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _fielError;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _fielError = value;
            }
        }
        public string repairSuccess
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _repairSuccess;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _repairSuccess = value;
            }
        }
        public string repairTimeout
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _repairTimeout;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _repairTimeout = value;
            }
        }
        public string ungetName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _ungetName;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _ungetName = value;
            }
        }
        public string backupSuccess
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _backupSuccess;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _backupSuccess = value;
            }
        }
        public string backupError
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _backupError;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _backupError = value;
            }
        }
        public string fileDataError
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _fileDataError;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _fileDataError = value;
            }
        }
        public string selectCurentFile
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _selectCurentFile;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _selectCurentFile = value;
            }
        }
        public string fem95128
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _fem95128;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _fem95128 = value;
            }
        }
        public string unknownFile
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _unknownFile;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _unknownFile = value;
            }
        }
        public string fieldLength
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _fieldLength;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _fieldLength = value;
            }
        }
        public string fieldName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _fieldName;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _fieldName = value;
            }
        }
        public string fieldIsdown
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _fieldIsdown;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _fieldIsdown = value;
            }
        }
        /// <summary>
        /// The property name btn_startup differs from its field _btnStartup. Code that looks the
        /// property up by name must use the underscore form.
        /// </summary>
        public string btn_startup
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _btnStartup;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _btnStartup = value;
            }
        }
        public string bdc95256
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _bdc95256;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _bdc95256 = value;
            }
        }
        public string readOrEEPROM
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _readOrEEPROM;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _readOrEEPROM = value;
            }
        }
        public string writeServerModel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _writeServerModel;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _writeServerModel = value;
            }
        }
        public string maekServerModel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _maekServerModel;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _maekServerModel = value;
            }
        }
        public string actionStem
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _actionStem;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _actionStem = value;
            }
        }
        public string reorEEPROM
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _reorEEPROM;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _reorEEPROM = value;
            }
        }
        public string actionStem2
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _actionStem2;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _actionStem2 = value;
            }
        }
        public string reEEPROMing
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _reEEPROMing;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _reEEPROMing = value;
            }
        }
        public string originalCar
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _originalCar;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _originalCar = value;
            }
        }
        public string savePath
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _savePath;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _savePath = value;
            }
        }
        public string rcrerror
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _rcrerror;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _rcrerror = value;
            }
        }
        public string writingServerdata
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _writingServerdata;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _writingServerdata = value;
            }
        }
        public string serverWriteFinish
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _serverWriteFinish;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _serverWriteFinish = value;
            }
        }
        public string recarFinish
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _recarFinish;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _recarFinish = value;
            }
        }
        public string serverWriteError
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _serverWriteError;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _serverWriteError = value;
            }
        }
        public string recarWriteError
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _recarWriteError;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _recarWriteError = value;
            }
        }
        public string checkChip
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _checkChip;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _checkChip = value;
            }
        }
        public string fielLengError
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _fielLengError;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _fielLengError = value;
            }
        }
        public string fileTypeis
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _fileTypeis;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _fileTypeis = value;
            }
        }
        public string isContiniue
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _isContiniue;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _isContiniue = value;
            }
        }
        public string sdWriteFinish
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _sdWriteFinish;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _sdWriteFinish = value;
            }
        }
        public string upgrateFinish
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _upgrateFinish;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _upgrateFinish = value;
            }
        }
        public string ungetVersion
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _ungetVersion;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _ungetVersion = value;
            }
        }
        public string lastNew
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _lastNew;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _lastNew = value;
            }
        }
        public string obdIsClose
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _obdIsClose;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _obdIsClose = value;
            }
        }
        public string curentID
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _curentID;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _curentID = value;
            }
        }
        public string curentKeypwd
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _curentKeypwd;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _curentKeypwd = value;
            }
        }
        public string curentKeyansy
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _curentKeyansy;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _curentKeyansy = value;
            }
        }
        public string learNewKye
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _learNewKye;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _learNewKye = value;
            }
        }
        public string learnHint1
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _learnHint1;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _learnHint1 = value;
            }
        }
        public string learnHint2
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _learnHint2;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _learnHint2 = value;
            }
        }
        public string workType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _workType;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _workType = value;
            }
        }
        public string inputIsnType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _inputIsnType;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _inputIsnType = value;
            }
        }
        public string obdReboot
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _obdReboot;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _obdReboot = value;
            }
        }
        public string updateHint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _updateHint;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _updateHint = value;
            }
        }
        public string carApps
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _carApps;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _carApps = value;
            }
        }
        public string writeDataError
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _writeDataError;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _writeDataError = value;
            }
        }
        /// <summary>
        /// Parameterless public constructor that sets no fields, so every text starts as null. Init
        /// relies on it to create the instance it passes to the base loader.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LangString()
        {
        }
    }
}
