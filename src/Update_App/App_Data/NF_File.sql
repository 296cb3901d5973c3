-- The NF_File database of the update service (SQL Server).
CREATE TABLE [Edition] ([Product] nvarchar(50), [Name] nvarchar(50), [Function] nvarchar(max), [SysVersion] nvarchar(200), [DataCreated] datetime)
GO
CREATE TABLE [RefreshPackage] ([OldName] nvarchar(50), [NewName] nvarchar(50), [Product] nvarchar(50), [Path] nvarchar(500))
GO
CREATE TABLE [UpdateSetup] ([MD5] nvarchar(32), [SHA1] nvarchar(40), [SetupFuncion] nvarchar(max))
GO
CREATE TABLE [RssInfo] ([RssName] nvarchar(200), [RssUrl] nvarchar(500), [InformatioName] nvarchar(200), [RssIntroduction] nvarchar(max), [ApprovalStatus] int)
GO
CREATE TABLE [JournalNameAbbreviations] ([JournalName] nvarchar(500), [Abbreviation] nvarchar(200), [Timestamp] datetime)
GO
CREATE TABLE [NoteTemplate] ([Name] nvarchar(200), [NContent] nvarchar(max), [Timestamp] datetime)
GO
CREATE TABLE [IEResolveOnlineDatabase] ([Name] nvarchar(200), [Content] nvarchar(max), [Timestamp] datetime)
GO
CREATE PROCEDURE GetUpdateSetup @md5 nvarchar(32), @sha1 nvarchar(40) AS
SELECT [SetupFuncion] FROM [UpdateSetup] WHERE [MD5]=@md5 AND [SHA1]=@sha1
GO
