-- Template database of the configurator: sqlite3 evolution.db < evolution.sql

CREATE TABLE "CauseEffectCatalog" (
    "id" int NOT NULL,
    "key" nvarchar,
    "value" tinyint NOT NULL,
    "description" nvarchar,
    "inputOutputType" tinyint NOT NULL,
    "deviceType" tinyint NOT NULL,
    "causeEffect" tinyint NOT NULL,
    PRIMARY KEY ("id")
);

CREATE TABLE "Input" (
    "idInput" integer PRIMARY KEY,
    "inputId" tinyint NOT NULL,
    "description" nvarchar,
    "active" bit,
    "creationDate" datetime,
    "modificationDate" datetime,
    "idNetwork" integer,
    "idZone" integer NOT NULL
);

CREATE TABLE "Inventory" (
    "idInventory" integer PRIMARY KEY,
    "description" nvarchar,
    "numberOfObjects" integer NOT NULL,
    "inventoryTypeId" tinyint NOT NULL,
    "active" bit,
    "creationDate" datetime NOT NULL,
    "modificatoinDate" datetime
);

CREATE TABLE "InventoryType" (
    "idInventoryType" tinyint NOT NULL,
    "description" nvarchar,
    "objectName" nvarchar,
    "parent" nvarchar,
    "modificationDate" datetime,
    "Active" bit,
    "creationDate" datetime NOT NULL,
    PRIMARY KEY ("idInventoryType")
);

CREATE TABLE "Loop" (
    "idLoop" integer PRIMARY KEY,
    "loopId" tinyint NOT NULL,
    "loopText" nvarchar,
    "active" bit,
    "creationDate" datetime,
    "modificationDate" datetime,
    "idNetwork" integer NOT NULL
);

CREATE TABLE "Network" (
    "idNetwork" integer PRIMARY KEY,
    "panelId" tinyint NOT NULL,
    "panelText" nvarchar,
    "installation" nvarchar,
    "owner" nvarchar,
    "contactPhone" nvarchar,
    "creationDate" datetime,
    "modificationDate" datetime
);

CREATE TABLE "Operation" (
    "id" integer PRIMARY KEY,
    "operationId" int NOT NULL,
    "operatorItem" tinyint NOT NULL,
    "dayTimer" int NOT NULL,
    "nightTimer" int NOT NULL,
    "flagEffects" tinyint NOT NULL
);

CREATE TABLE "OperationCausesCollection" (
    "idOperation" integer NOT NULL,
    "idDevice" smallint NOT NULL,
    "deviceType" tinyint NOT NULL,
    "LastId" smallint,
    "idCauseEffectCatalog" int NOT NULL,
    "Port" smallint,
    PRIMARY KEY ("idOperation", "idDevice", "deviceType", "idCauseEffectCatalog")
);

CREATE TABLE "OperationEffects" (
    "idOperation" integer NOT NULL,
    "idDevice" smallint NOT NULL,
    "deviceType" tinyint NOT NULL,
    "LastId" smallint,
    "idCauseEffectCatalog" int NOT NULL,
    "Port" smallint,
    PRIMARY KEY ("idOperation", "idDevice", "deviceType", "idCauseEffectCatalog")
);

CREATE TABLE "OperationMode" (
    "idOperationMode" integer PRIMARY KEY,
    "operationModeId" tinyint NOT NULL,
    "description" nvarchar,
    "creationDate" datetime,
    "modificationDate" datetime
);

CREATE TABLE "OptionPointCatalog" (
    "id" integer PRIMARY KEY,
    "key" nvarchar,
    "value" nvarchar,
    "keyDescription" nvarchar,
    "idOptionPointClassification" smallint NOT NULL,
    "active" bit NOT NULL,
    "creationDate" datetime NOT NULL,
    "modificationDate" datetime
);

CREATE TABLE "OptionPointClassification" (
    "id" smallint NOT NULL,
    "description" nvarchar,
    "active" bit NOT NULL,
    "creationDate" datetime NOT NULL,
    "modificationDate" datetime,
    PRIMARY KEY ("id")
);

CREATE TABLE "Output" (
    "idOutput" integer PRIMARY KEY,
    "outputId" tinyint NOT NULL,
    "description" nvarchar,
    "active" bit,
    "creationDate" datetime,
    "modificationDate" datetime,
    "idNetwork" integer,
    "idZone" integer NOT NULL
);

CREATE TABLE "Point" (
    "idPoint" integer PRIMARY KEY,
    "pointId" smallint NOT NULL,
    "pointText" nvarchar,
    "operatingMode" tinyint,
    "deviceOptions" integer,
    "sounderOptions" integer,
    "generalFlags" integer,
    "idPointType" integer,
    "idZone" integer,
    "idLoop" integer NOT NULL,
    "idOperatingMode" integer,
    "creationDate" datetime,
    "modificationDate" datetime
);

CREATE TABLE "PointType" (
    "idPointType" integer PRIMARY KEY,
    "pointTypeId" tinyint NOT NULL,
    "description" nvarchar,
    "idInventoryType" tinyint NOT NULL,
    "inputoutputType" tinyint NOT NULL,
    "creationDate" datetime,
    "modificationDate" datetime
);

CREATE TABLE "PointTypeOption" (
    "id" integer PRIMARY KEY,
    "idPointType" integer NOT NULL,
    "idOptionPointCatalog" integer NOT NULL,
    "active" bit NOT NULL,
    "creationDate" datetime NOT NULL,
    "modificationDate" datetime
);

CREATE TABLE "PointTypeOptionValues" (
    "idPoint" integer NOT NULL,
    "idPointTypeOption" integer NOT NULL,
    PRIMARY KEY ("idPoint", "idPointTypeOption")
);

CREATE TABLE "Zone" (
    "idZone" integer PRIMARY KEY,
    "zoneId" tinyint NOT NULL,
    "zoneText" nvarchar,
    "creationDate" datetime,
    "modificationDate" datetime,
    "idZoneType" integer,
    "idNetwork" integer
);

CREATE TABLE "ZoneType" (
    "idZoneType" integer PRIMARY KEY,
    "zoneTypeId" tinyint NOT NULL,
    "description" nvarchar,
    "creationDate" datetime,
    "modificationDate" datetime
);


INSERT INTO Network VALUES (1, 0, 'Panel', '', '', '', '2024-01-01 00:00:00', NULL);

INSERT INTO Loop VALUES (1, 1, 'Loop 1', 1, '2024-01-01 00:00:00', NULL, 1);

-- Zones 1..254: idZone equals zoneId.
INSERT INTO Zone (idZone, zoneId, zoneText, creationDate, idNetwork)
WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < 254)
SELECT i, i, 'Zone ' || i, '2024-01-01 00:00:00', 1 FROM n;

-- The panel's local devices: inputs 0 and 1, outputs 2 and 3.

INSERT INTO Input VALUES (1, 0, 'Input 1', 1, '2024-01-01 00:00:00', NULL, 1, 1), (2, 1, 'Input 2', 1, '2024-01-01 00:00:00', NULL, 1, 1);

INSERT INTO Output VALUES (1, 2, 'Output 3', 1, '2024-01-01 00:00:00', NULL, 1, 1), (2, 3, 'Output 4', 1, '2024-01-01 00:00:00', NULL, 1, 1);

INSERT INTO OperationMode VALUES (1, 0, 'Inactive', '2024-01-01 00:00:00', NULL), (2, 1, 'Active', '2024-01-01 00:00:00', NULL);

-- One key per device type code (PointTypeEnum) in PointType, InventoryType and Inventory.

INSERT INTO PointType VALUES
    (3, 3, 'Smoke sensor (C)', 3, 1, '2024-01-01 00:00:00', NULL),
    (4, 4, 'Smoke sensor (V)', 4, 1, '2024-01-01 00:00:00', NULL),
    (5, 5, 'Workstation (C)', 5, 1, '2024-01-01 00:00:00', NULL),
    (6, 6, 'Workstation (V)', 6, 1, '2024-01-01 00:00:00', NULL),
    (7, 7, 'Heat sensor (C)', 7, 1, '2024-01-01 00:00:00', NULL),
    (8, 8, 'Extinguishing Device', 8, 0, '2024-01-01 00:00:00', NULL),
    (9, 9, 'Alarm module (C)', 9, 1, '2024-01-01 00:00:00', NULL),
    (10, 10, 'Control module (X)', 10, 2, '2024-01-01 00:00:00', NULL),
    (11, 11, 'Control module (two states) (X)', 11, 0, '2024-01-01 00:00:00', NULL),
    (12, 12, 'Conventional Ionization sensor (C)', 12, 1, '2024-01-01 00:00:00', NULL),
    (13, 13, 'Conventional Temperature sensor (C)', 13, 1, '2024-01-01 00:00:00', NULL),
    (14, 14, 'Conventional Optical sensor (C)', 14, 1, '2024-01-01 00:00:00', NULL),
    (15, 15, 'Deluge Valve', 15, 0, '2024-01-01 00:00:00', NULL),
    (16, 16, 'Echo Unit', 16, 2, '2024-01-01 00:00:00', NULL),
    (17, 17, 'Wet Alarm Valve', 17, 0, '2024-01-01 00:00:00', NULL),
    (18, 18, 'Multicriteria smoke sensor (C)', 18, 1, '2024-01-01 00:00:00', NULL),
    (19, 19, 'Multicriteria smoke sensor (V)', 19, 1, '2024-01-01 00:00:00', NULL),
    (20, 20, 'Alarm module (V)', 20, 1, '2024-01-01 00:00:00', NULL),
    (21, 21, 'Signal module (V)', 21, 2, '2024-01-01 00:00:00', NULL),
    (22, 22, 'LED controller', 22, 2, '2024-01-01 00:00:00', NULL),
    (23, 23, 'Room Controller', 23, 0, '2024-01-01 00:00:00', NULL),
    (24, 24, 'Zone monitoring unit (V)', 24, 1, '2024-01-01 00:00:00', NULL),
    (25, 25, 'Echo Unit (V)', 25, 2, '2024-01-01 00:00:00', NULL),
    (26, 26, 'Input/output module', 26, 0, '2024-01-01 00:00:00', NULL),
    (27, 27, 'LED beacon', 27, 2, '2024-01-01 00:00:00', NULL),
    (28, 28, 'Disablement panel', 28, 0, '2024-01-01 00:00:00', NULL),
    (29, 29, 'Evac control panel', 29, 0, '2024-01-01 00:00:00', NULL);

INSERT INTO InventoryType (idInventoryType, description, objectName, parent, Active, creationDate)
SELECT idPointType, description, 'Point', 'Loop', 1, '2024-01-01 00:00:00' FROM PointType;

INSERT INTO Inventory (idInventory, description, numberOfObjects, inventoryTypeId, active, creationDate)
SELECT idInventoryType, description, 0, idInventoryType, 1, '2024-01-01 00:00:00' FROM InventoryType;

-- Cause/effect catalog: deviceType as stored (point 0, zone 2, panel 3, local input 5, local output 6),
-- causeEffect and inputOutputType 1 for causes, 2 for effects.

INSERT INTO CauseEffectCatalog VALUES
    (1, 'CAUSE_POINT_FIRE_ALARM', 0, 'Fire alarm', 1, 0, 1),
    (2, 'CAUSE_POINT_PRE_ALARM', 1, 'Pre-alarm', 1, 0, 1),
    (3, 'CAUSE_POINT_FAULT', 2, 'Fault', 1, 0, 1),
    (4, 'CAUSE_POINT_INPUT_ACTIVE', 3, 'Input active', 1, 0, 1),
    (5, 'CAUSE_POINT_DISABLEMENT', 4, 'Disablement', 1, 0, 1),
    (6, 'CAUSE_ZONE_FIRE_ALARM', 0, 'Fire alarm', 1, 2, 1),
    (7, 'CAUSE_ZONE_PRE_ALARM', 1, 'Pre-alarm', 1, 2, 1),
    (8, 'CAUSE_ZONE_FAULT', 2, 'Fault', 1, 2, 1),
    (9, 'CAUSE_ZONE_DISABLEMENT', 3, 'Disablement', 1, 2, 1),
    (10, 'CAUSE_PANEL_ANY_FIRE_ALARM', 0, 'Any fire alarm', 1, 3, 1),
    (11, 'CAUSE_PANEL_ANY_FAULT', 1, 'Any fault', 1, 3, 1),
    (12, 'CAUSE_PANEL_EVACUATE', 2, 'Evacuate', 1, 3, 1),
    (13, 'CAUSE_PANEL_SILENCE', 3, 'Silence', 1, 3, 1),
    (14, 'CAUSE_PANEL_RESET', 4, 'Reset', 1, 3, 1),
    (15, 'CAUSE_PANEL_DAY_MODE', 5, 'Day mode', 1, 3, 1),
    (16, 'CAUSE_INPUT_INPUT_ACTIVE', 0, 'Input active', 1, 5, 1),
    (17, 'CAUSE_INPUT_INPUT_FAULT', 1, 'Input fault', 1, 5, 1),
    (18, 'EFFECT_POINT_ACTIVATE', 0, 'Activate', 2, 0, 2),
    (19, 'EFFECT_POINT_PULSE', 1, 'Pulse', 2, 0, 2),
    (20, 'EFFECT_ZONE_ACTIVATE_SOUNDERS', 0, 'Activate sounders', 2, 2, 2),
    (21, 'EFFECT_ZONE_ACTIVATE_OUTPUTS', 1, 'Activate outputs', 2, 2, 2),
    (22, 'EFFECT_PANEL_EVACUATE', 0, 'Evacuate', 2, 3, 2),
    (23, 'EFFECT_PANEL_SILENCE', 1, 'Silence', 2, 3, 2),
    (24, 'EFFECT_PANEL_RESET', 2, 'Reset', 2, 3, 2),
    (25, 'EFFECT_PANEL_DAY_MODE', 3, 'Day mode', 2, 3, 2),
    (26, 'EFFECT_OUTPUT_ACTIVATE', 0, 'Activate', 2, 6, 2),
    (27, 'EFFECT_OUTPUT_PULSE', 1, 'Pulse', 2, 6, 2);

INSERT INTO OptionPointClassification VALUES (1, 'Sensitivity', 1, '2024-01-01 00:00:00', NULL), (2, 'Heat', 1, '2024-01-01 00:00:00', NULL), (3, 'Dual optical', 1, '2024-01-01 00:00:00', NULL);

INSERT INTO OptionPointCatalog VALUES
    (1, 'Optical sensitivity', 'Off', 'Optical sensitivity: Off', 1, 1, '2024-01-01 00:00:00', NULL),
    (2, 'Optical sensitivity', 'Low', 'Optical sensitivity: Low', 1, 1, '2024-01-01 00:00:00', NULL),
    (3, 'Optical sensitivity', 'Normal', 'Optical sensitivity: Normal', 1, 1, '2024-01-01 00:00:00', NULL),
    (4, 'Optical sensitivity', 'High', 'Optical sensitivity: High', 1, 1, '2024-01-01 00:00:00', NULL),
    (5, 'Heat sensor', 'Off', 'Heat sensor: Off', 2, 1, '2024-01-01 00:00:00', NULL),
    (6, 'Heat sensor', 'On', 'Heat sensor: On', 2, 1, '2024-01-01 00:00:00', NULL),
    (7, 'Dual optical', 'Off', 'Dual optical: Off', 3, 1, '2024-01-01 00:00:00', NULL),
    (8, 'Dual optical', 'On', 'Dual optical: On', 3, 1, '2024-01-01 00:00:00', NULL);

-- Options of the sensor types (see PointService.SetPointFeatures).

INSERT INTO PointTypeOption (idPointType, idOptionPointCatalog, active, creationDate)
SELECT t, id, 1, '2024-01-01 00:00:00' FROM (
    SELECT 3 AS t, id FROM OptionPointCatalog WHERE idOptionPointClassification IN (1)
    UNION ALL SELECT 4, id FROM OptionPointCatalog WHERE idOptionPointClassification IN (1)
    UNION ALL SELECT 7, id FROM OptionPointCatalog WHERE idOptionPointClassification IN (2)
    UNION ALL SELECT 12, id FROM OptionPointCatalog WHERE idOptionPointClassification IN (1)
    UNION ALL SELECT 14, id FROM OptionPointCatalog WHERE idOptionPointClassification IN (1)
    UNION ALL SELECT 18, id FROM OptionPointCatalog WHERE idOptionPointClassification IN (1, 2, 3)
    UNION ALL SELECT 19, id FROM OptionPointCatalog WHERE idOptionPointClassification IN (1, 2, 3));
