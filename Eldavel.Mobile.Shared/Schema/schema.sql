-- The local database of every Eldavel app (task manager, monitoring visits, asset auditor, LIMS):
-- one schema for all parts. The bundled database Assets/Eldavel.db is built from this file.
-- Dates the code writes as text are TEXT; dates written by sqlite-net from DateTime are DATETIME
-- (ticks). Ids the device assigns are INTEGER PRIMARY KEY.

-- ===== tasks, entities, buildings, assets =====
CREATE TABLE Task (
    TaskID INTEGER PRIMARY KEY,
    OrgID INTEGER,
    EntityID INTEGER,
    TaskStatusID INTEGER,
    Priority INTEGER,
    DueDate TEXT,
    DueTime TEXT,
    TaskPlanTitle TEXT,
    TaskDescription TEXT,
    Started TEXT,
    Completed TEXT,
    CompletionComment TEXT,
    SignatureBase64 TEXT,
    SignedPerson TEXT,
    AttemptCount INTEGER NOT NULL DEFAULT 0
);

CREATE TABLE Map_Entity (
    EntityID INTEGER PRIMARY KEY AUTOINCREMENT,
    SiteID INTEGER DEFAULT 0,
    BuildingID INTEGER,
    AssetID INTEGER DEFAULT 0,
    EntityType TEXT
);

CREATE TABLE Building (
    BuildingID INTEGER PRIMARY KEY,
    BuildingName TEXT,
    AddressLine1 TEXT,
    AddressLine2 TEXT,
    City TEXT,
    Postcode TEXT,
    Address TEXT,
    LongLat TEXT,
    EntitySchematicID INTEGER,
    SiteID INTEGER,
    OrgID INTEGER
);

CREATE TABLE Asset (
    AssetID INTEGER PRIMARY KEY AUTOINCREMENT,
    Name TEXT,
    AssetName TEXT,
    Barcode TEXT,
    OldBarcode TEXT,
    BuildingID INTEGER,
    AssetTypeID INTEGER,
    AssetSpaceID INTEGER,
    AssetAreaID INTEGER,
    AreaName TEXT,
    SpaceName TEXT,
    OrgID INTEGER,
    Description TEXT,
    FurtherComments TEXT,
    Flag INTEGER DEFAULT 0,
    AssetStatusID INTEGER,
    IsAssetExist BIT NOT NULL DEFAULT (0),
    IsAssetComplete BIT NOT NULL DEFAULT (0)
);

CREATE TABLE Site (
    SiteID INTEGER PRIMARY KEY,
    SiteName TEXT,
    BuildingID INTEGER,
    OrgID INTEGER
);

CREATE TABLE Org (
    OrgID INTEGER PRIMARY KEY,
    CompanyName TEXT,
    Address TEXT,
    Postcode TEXT,
    Country TEXT,
    IsClient INTEGER DEFAULT 0,
    IsSelected INTEGER NOT NULL DEFAULT 0
);

-- ===== reference lists =====
CREATE TABLE Entity_Schematic (EntitySchematicID INTEGER PRIMARY KEY, EntitySchematicName TEXT, OrgID INTEGER);
CREATE TABLE Sys_NoAccessReasons (ReasonID INTEGER PRIMARY KEY, ReasonDescription TEXT);
CREATE TABLE Asset_Space (AssetSpaceID INTEGER PRIMARY KEY, AssetSpaceName TEXT, OrgID INTEGER, AssetAreaID INTEGER);
CREATE TABLE Asset_Type (AssetTypeID INTEGER PRIMARY KEY, AssetTypeName TEXT, OrgID INTEGER, AssetCategoryName TEXT, AssetCategoryID INTEGER);
CREATE TABLE Asset_Area (AssetAreaID INTEGER PRIMARY KEY, AssetAreaName TEXT, BuildingID INTEGER, OrgID INTEGER);
CREATE TABLE Asset_Observation (ObservationID INTEGER PRIMARY KEY, Observation TEXT, ResponseList TEXT, AssetTypeID INTEGER, OrgID INTEGER);
CREATE TABLE Map_TaskObservation (TaskObsID INTEGER PRIMARY KEY, TaskID INTEGER, ObservationID INTEGER);
CREATE TABLE Asset_AttributeValue (AttributeValueID INTEGER PRIMARY KEY, AttributeID INTEGER, AttributeName TEXT, AttributeValue TEXT, AssetID INTEGER);
CREATE TABLE sys_DocumentType (DocumentTypeID INTEGER PRIMARY KEY, DocumentTypeName TEXT, DocumentCategoryID INTEGER);
CREATE TABLE sys_MatrixType (MatrixTypeId INTEGER PRIMARY KEY, MatrixType TEXT, IsDefaultMatrixType INTEGER DEFAULT 0);

-- ===== results recorded on the device =====
-- ObservationID keys the asset auditor's answers, TaskObsID the task manager's.
CREATE TABLE Asset_Response (
    ResponseID INTEGER PRIMARY KEY AUTOINCREMENT,
    AssetID INTEGER,
    ObservationID INTEGER,
    TaskObsID INTEGER,
    Response TEXT,
    RagResult TEXT
);

CREATE TABLE Entity_NoAccess (NoAccessID INTEGER PRIMARY KEY AUTOINCREMENT, EntityID INTEGER, ReasonID INTEGER, Timestamp DATETIME, Comment TEXT);

-- Tag: the ids of the tasks an attempt covers, comma separated.
CREATE TABLE Task_NoAccess (
    NoAccessID INTEGER PRIMARY KEY AUTOINCREMENT,
    EntityID INTEGER,
    ReasonID INTEGER,
    TimeStamp DATETIME,
    Comment TEXT,
    Tag TEXT,
    MarkNoAccess INTEGER DEFAULT 0,
    SignatureBase TEXT,
    SignedPerson TEXT,
    IsSynced INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE Map_Task_NoAccess (TaskNoAccessId INTEGER PRIMARY KEY, NoAccessId INTEGER, TaskId INTEGER);

CREATE TABLE Signature (SignatureID INTEGER PRIMARY KEY AUTOINCREMENT, TaskID INTEGER, SignatureBase TEXT, SignedPerson TEXT, SignedDatetime DATETIME);
CREATE TABLE Map_Signature_Task (SignatureID INTEGER, TaskID INTEGER);

CREATE TABLE Asset_Request (AssetRequestID INTEGER PRIMARY KEY AUTOINCREMENT, AssetID INTEGER, Barcode TEXT, RequestedDatetime DATETIME);

CREATE TABLE Asset_Sample (
    SampleID INTEGER PRIMARY KEY AUTOINCREMENT,
    AssetID INTEGER,
    AnalysisTypeID INTEGER,
    SampleResultID INTEGER,
    MatrixTypeId INTEGER,
    DateOfSample TEXT,
    DateOfResult TEXT,
    Temperature REAL,
    PrimaryOrgId INTEGER,
    SecondaryOrgId INTEGER,
    CocNo TEXT,
    ClientReference TEXT,
    Customer TEXT
);

-- ===== notes, photos, attachments (TaskID 0: not tied to a task) =====
CREATE TABLE Entity_Photo (PhotoID INTEGER PRIMARY KEY AUTOINCREMENT, EntityID INTEGER, TaskID INTEGER DEFAULT 0, ImageFileName TEXT, ImageExtension TEXT, Timestamp DATETIME);
CREATE TABLE Entity_Note (NoteID INTEGER PRIMARY KEY AUTOINCREMENT, EntityID INTEGER, TaskID INTEGER DEFAULT 0, Note TEXT, Timestamp DATETIME);
CREATE TABLE Entity_Attachment (AttachmentID INTEGER PRIMARY KEY AUTOINCREMENT, EntityID INTEGER, AttachmentFileName TEXT, AttachmentFileType TEXT, Timestamp DATETIME);
CREATE TABLE Map_Task_Photo (TaskPhotoId INTEGER PRIMARY KEY UNIQUE, PhotoId INTEGER, TaskId INTEGER, EntityId INTEGER);
CREATE TABLE Map_Task_Note (TaskNoteId INTEGER PRIMARY KEY UNIQUE, NoteId INTEGER, TaskId INTEGER, EntityId INTEGER);

-- ===== LIMS =====
CREATE TABLE AssetType (AssetTypeId INTEGER PRIMARY KEY, AssetTypeName TEXT, OrgId INTEGER);
CREATE TABLE AnalysisType (AnalysisTypeId INTEGER PRIMARY KEY, AnalysisTypeName TEXT);
CREATE TABLE AssetArea (AreaId INTEGER PRIMARY KEY AUTOINCREMENT, AreaName TEXT, BuildingId INTEGER, AssetId INTEGER, OrgId INTEGER, SpaceName TEXT);

-- ===== user, settings, traces =====
CREATE TABLE LocalUser (PersonID INTEGER PRIMARY KEY, OrgID INTEGER, FullName TEXT, Email TEXT, Token TEXT);
CREATE TABLE SyncSettings (ID INTEGER PRIMARY KEY, AutoSync INTEGER, SyncFrequencyMins INTEGER, LastSyncDate TEXT);
CREATE TABLE UserCourseStatus (Token TEXT, Timestamp TEXT);
CREATE TABLE Task_Trace (ID INTEGER PRIMARY KEY AUTOINCREMENT, TaskID INTEGER, Action TEXT, Timestamp TEXT);
CREATE TABLE ApplicationSettings (ID INTEGER PRIMARY KEY, CurrentOrg INTEGER, OrderBy INTEGER);
