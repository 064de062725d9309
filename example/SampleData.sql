-- Sample data of the example site: a channel tree, the fields of channel 1 (one of each display
-- type) with their choices, and a few documents of channel 1.
INSERT INTO CMS_ResourceTree (ResourceTreeID, Code, Name, ParentID) VALUES
    (1, 'news', '新闻', 0), (2, 'local', '本地新闻', 1), (3, 'world', '国际新闻', 1), (4, 'city', '城市', 2);

INSERT INTO CMS_FieldDefinition (FieldDefinitionID, ChannelID, FieldDisplayTypeCode, FieldDbColumnName,
    FieldDisplayName, FieldOrder, FieldSize, FieldHSize, RefData) VALUES
    (1, 1, 'TEXTBOX_SL', 'Title', '标题', 1, 40, 0, ''),
    (2, 1, 'TEXTBOX_ML', 'Description', '摘要', 2, 0, 5, ''),
    (3, 1, 'LISTBOX_SL', 'LanguageId', '语言', 3, 0, 0, ''),
    (4, 1, 'LISTBOX_ML', 'Subject', '主题', 4, 0, 0, ''),
    (5, 1, 'OPTIONBOX_CB', 'Keyword', '关键词', 5, 0, 0, ''),
    (6, 1, 'OPTIONBOX_RB', 'IsFree', '免费', 6, 0, 0, ''),
    (7, 1, 'DROPDOWN', 'Type', '类型', 7, 0, 0, ''),
    (8, 1, 'DATE', 'DocDate', '日期', 8, 0, 0, ''),
    (9, 1, 'HTMLBOX', 'FullText', '正文', 9, 0, 0, ''),
    (10, 1, 'TREELOOKUP', 'Classification', '分类', 10, 0, 0, ''),
    (11, 1, 'FILEUPLOAD', 'ImagePath', '图片', 11, 0, 0, ''),
    (12, 1, 'DOCUMENT', 'Relation', '相关文档', 12, 0, 0, 'news');

INSERT INTO CMS_FieldLookup (FieldLookupID, FieldDefinitionID, ParentID, LookupText, LookupValue, LookupOrder) VALUES
    (1, 3, 0, '中文', 'zh', 1), (2, 3, 0, 'English', 'en', 2),
    (3, 4, 0, '政治', 'politics', 1), (4, 4, 0, '经济', 'economy', 2), (5, 4, 0, '体育', 'sports', 3),
    (6, 5, 0, '新闻', 'news', 1), (7, 5, 0, '图片', 'photo', 2), (8, 5, 0, '视频', 'video', 3),
    (9, 6, 0, '是', 'Y', 1), (10, 6, 0, '否', 'N', 2),
    (11, 7, 0, '文章', 'article', 1), (12, 7, 0, '评论', 'comment', 2),
    (13, 10, 0, '全部分类', 'all', 1), (14, 10, 13, '国内', 'home', 1), (15, 10, 13, '国外', 'abroad', 2);

INSERT INTO CMS_MetaData (MetaDataID, ChannelID, Title, DocDate, StatusCode, Url) VALUES
    (1, 1, 'City council opens the new library', '2008-06-21 09:30', 'PUBLISH', 'news/1.html'),
    (2, 1, 'Spring festival', '2008-02-07 00:00', 'PUBLISH', 'news/2.html'),
    (3, 1, 'Rain expected for the whole of next week', '2008-07-01 18:00', 'NEW', 'news/3.html');

SELECT setval('cms_resourcetree_resourcetreeid_seq', 100), setval('cms_fielddefinition_fielddefinitionid_seq', 100),
    setval('cms_fieldlookup_fieldlookupid_seq', 100), setval('cms_metadata_metadataid_seq', 100);
