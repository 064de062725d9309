-- The tables of the CMS database that the library reads and writes, in PostgreSQL's dialect
-- (the SQL Server stand-in hands statements on to PostgreSQL). Unquoted names fold to lower case,
-- so the library's mixed-case names match them.

-- The documents of the channels (MetaDataDao, CCOutline).
CREATE TABLE CMS_MetaData (
    MetaDataID serial PRIMARY KEY,
    ChannelID int,
    Title text, Identifier text, Creator text, Subject text, Classification text,
    Description text, Publisher text, LanguageId text, DocDate timestamp, Coverag text,
    Relation text, Type text, FormatOfData text, Rights text, LastModifiedBy text,
    Screenshot text, contributor text, source text, IsFree text, Attributes text,
    FilePath text, opUserName1 text, opUserName2 text, opUserName3 text, opUserName4 text,
    opUserName5 text, opUserName6 text, opUserName7 text, StatusCode text,
    Attribute01 text, Attribute02 text, Attribute03 text, Attribute04 text, Attribute05 text,
    Attribute06 text, Attribute07 text, Attribute08 text, Attribute09 text, Attribute10 text,
    Attribute11 text, Attribute12 text, Attribute13 text, Attribute14 text, Attribute15 text,
    Attribute16 text, Attribute17 text, Attribute18 text, Attribute19 text, Attribute20 text,
    Attribute21 text, Attribute22 text, Attribute23 text, Attribute24 text, Attribute25 text,
    Attribute26 text, Attribute27 text, Attribute28 text, Attribute29 text, Attribute30 text,
    Attribute31 text, Attribute32 text, Attribute33 text, Attribute34 text, Attribute35 text,
    Attribute36 text, Attribute37 text, Attribute38 text, Attribute39 text, Attribute40 text,
    Attribute41 text, Attribute42 text, Attribute43 text, Attribute44 text, Attribute45 text,
    Attribute46 text, Attribute47 text, Attribute48 text, Attribute49 text, Attribute50 text,
    Attribute51 text, Attribute52 text, Attribute53 text, Attribute54 text, Attribute55 text,
    Attribute56 text, Attribute57 text, Attribute58 text, Attribute59 text, Attribute60 text,
    FullText text, Url text, Keyword text, ImagePath text, CreatorAddress text,
    CreatorEmail text, ContributorAddress text, ContributorEmail text, ContributorType text,
    opDate1 text, opDate2 text, opDate3 text, opDate4 text, opDate5 text, opDate6 text,
    opDate7 text, ClickCount text
);

-- The fields of a channel's documents and the editor of each (FieldDefinitionDao).
CREATE TABLE CMS_FieldDefinition (
    FieldDefinitionID serial PRIMARY KEY,
    ChannelID int NOT NULL,
    SubTypeCode text,
    FieldDisplayTypeCode text,
    FieldDbColumnName text,
    FieldDisplayName text,
    FieldOrder int NOT NULL DEFAULT 0,
    FieldSize int NOT NULL DEFAULT 0,
    FieldHSize int NOT NULL DEFAULT 0,
    IsSearchable text,
    IsSortable text,
    IsShown text,
    IsGenerated text,
    RefData text
);

-- The choices of a field, a tree through ParentID (0 for the root).
CREATE TABLE CMS_FieldLookup (
    FieldLookupID serial PRIMARY KEY,
    FieldDefinitionID int NOT NULL,
    ParentID int NOT NULL DEFAULT 0,
    LookupText text,
    LookupValue text,
    LookupOrder int NOT NULL DEFAULT 0
);

-- The channel tree (ResourceTreeDao, CCChannelTree), a tree through ParentID (0 for the root).
CREATE TABLE CMS_ResourceTree (
    ResourceTreeID serial PRIMARY KEY,
    Code text,
    Name text,
    ParentID int NOT NULL DEFAULT 0
);
