-- HITS problem tracking: the schema and its reference rows.
-- Create a database: sqlite3 src/HITS.db < src/HITS.sql (the file named by HITSDatabase in Web.config)
CREATE TABLE Employee (EmployeeID TEXT PRIMARY KEY, Name TEXT, DepartmentCode TEXT);
CREATE TABLE InspectionType (Code TEXT PRIMARY KEY, Description TEXT);
CREATE TABLE ReleaseNote (ReleaseNoteKey INTEGER PRIMARY KEY, ReleaseNoteBy TEXT, Note TEXT);
CREATE TABLE HITSServiceRequest (
	ServiceRequestNumber INTEGER PRIMARY KEY AUTOINCREMENT,
	Agency INTEGER, TakenBy TEXT, InitiatedDateTime TEXT, Problem TEXT, Priority TEXT, ReleasePriority TEXT,
	Responsibility TEXT, Project TEXT, SoftwareChange INTEGER, SystemLocation TEXT, HITSSource TEXT,
	ParentServiceRequest INTEGER, FixedBy TEXT, FixedDateTime TEXT, FixHours REAL, Resolution TEXT,
	ResolvedDateTime TEXT, IsFixed TEXT, IsResolved TEXT, ErrorCode TEXT, Comments TEXT, ResolutionNotes TEXT,
	-- the key of the request's latest inspection log of type RECD
	LSTRECINSP INTEGER);
CREATE TABLE InspectionLog (
	CustomerInspectionKey INTEGER PRIMARY KEY AUTOINCREMENT,
	ServiceRequestNumber INTEGER, InspectionType TEXT, InspectedBy TEXT, InspectedDateTime TEXT,
	ShowInspectionNote TEXT, Comments TEXT);
CREATE TABLE ServReqRelNote (ServiceRequestNumber INTEGER, ReleaseNoteKey INTEGER, PRIMARY KEY (ServiceRequestNumber, ReleaseNoteKey));

-- The search views: one row per request and inspection log, columns named by property path.
CREATE VIEW PTLookUp AS SELECT
	r.ServiceRequestNumber AS "HITSServiceRequest.ServiceRequestNumber",
	r.Problem AS "HITSServiceRequest.Problem.Code",
	r.IsFixed AS "HITSServiceRequest.IsFixed",
	r.IsResolved AS "HITSServiceRequest.IsResolved",
	r.ErrorCode AS "HITSServiceRequest.ErrorCode",
	r.Comments AS "HITSServiceRequest.Comments",
	r.ResolutionNotes AS "HITSServiceRequest.ResolutionNotes",
	l.Comments AS "HITSServiceRequest.InspectionLogs.Comments",
	r.TakenBy AS "HITSServiceRequest.TakenBy.EmployeeID",
	r.Agency AS "HITSServiceRequest.Agency",
	r.Priority AS "HITSServiceRequest.Priority.Code",
	r.ReleasePriority AS "HITSServiceRequest.ReleasePriority.Code",
	r.Responsibility AS "HITSServiceRequest.Responsibility.Code",
	r.Project AS "HITSServiceRequest.Project.Code",
	r.SoftwareChange AS "HITSServiceRequest.SoftwareChange.PrimaryKey",
	r.SystemLocation AS "HITSServiceRequest.SystemLocation.Code",
	r.ParentServiceRequest AS "HITSServiceRequest.ParentServiceRequest",
	r.HITSSource AS "HITSServiceRequest.HITSSource.Code",
	r.FixedBy AS "HITSServiceRequest.FixedBy.EmployeeID",
	r.FixedDateTime AS "HITSServiceRequest.FixedDateTime",
	r.Resolution AS "HITSServiceRequest.Resolution.Code",
	r.ResolvedDateTime AS "HITSServiceRequest.ResolvedDateTime",
	l.InspectionType AS "HITSServiceRequest.InspectionLogs.InspectionType.Code",
	l.InspectedBy AS "HITSServiceRequest.InspectionLogs.InspectedBy.EmployeeID",
	l.InspectedDateTime AS "HITSServiceRequest.InspectionLogs.InspectedDateTime",
	r.LSTRECINSP AS LSTRECINSP,
	f.Name AS FIXEDBY
	FROM HITSServiceRequest r
	LEFT JOIN InspectionLog l ON l.ServiceRequestNumber = r.ServiceRequestNumber
	LEFT JOIN Employee f ON f.EmployeeID = r.FixedBy;
CREATE VIEW PTReleaseNote AS SELECT
	ReleaseNoteKey AS "ReleaseNote.ReleaseNoteKey",
	ReleaseNoteBy AS "ReleaseNote.ReleaseNoteBy.EmployeeID",
	Note AS "ReleaseNote.Note"
	FROM ReleaseNote;

INSERT INTO Employee VALUES ('E100', 'Ann Quill', 'QA'), ('E101', 'Quentin Ames', 'QA'),
	('E200', 'Sam Engel', 'SE'), ('E201', 'Sara Edge', 'SE'), ('E300', 'Pat Works', 'PW');
INSERT INTO InspectionType VALUES ('RECD', 'Received'), ('ASGN', 'Assigned'), ('INSP', 'Inspected'),
	('TEST', 'Tested'), ('FIX', 'Fixed');
INSERT INTO ReleaseNote VALUES (1, 'E200', 'Search screen speed-up'), (2, 'E200', 'Report totals corrected'),
	(3, 'E201', 'New agency codes'), (4, 'E100', 'Test plan for release 2');
