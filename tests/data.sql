-- Test rows for tests/run.sh.
INSERT INTO [Edition] VALUES ('NoteFirst', '4.0', 'f4', 'Win10', '2024-04-01');
INSERT INTO [Edition] VALUES ('NoteFirst', '3.0', 'f3', 'Win10', '2024-03-01');
INSERT INTO [Edition] VALUES ('NoteFirst', '2.0', 'f2', NULL, '2024-02-01');
INSERT INTO [Edition] VALUES ('NoteFirst', '1.0', 'f1', NULL, '2024-01-01');
INSERT INTO [RefreshPackage] VALUES ('1.0', '3.0', 'NoteFirst', 'pkg/1-3.zip');
INSERT INTO [RefreshPackage] VALUES ('1.0', '2.0', 'NoteFirst', 'pkg/1-2.zip');
INSERT INTO [UpdateSetup] VALUES ('md5a', 'sha1a', 'setup-a');
INSERT INTO [UpdateSetup] VALUES ('md5a', 'sha1b', 'setup-b');
INSERT INTO [JournalNameAbbreviations] VALUES ('New Journal', 'New J.', '2024-03-01 10:00:00');
INSERT INTO [JournalNameAbbreviations] VALUES ('Old Journal', 'Old J.', '2023-01-01');
INSERT INTO [NoteTemplate] VALUES ('new', '模板', '2024-03-01');
INSERT INTO [NoteTemplate] VALUES ('old', 'old', '2023-01-01');
INSERT INTO [IEResolveOnlineDatabase] VALUES ('new', 'content', '2024-03-01');
INSERT INTO [IEResolveOnlineDatabase] VALUES ('old', 'old', '2023-01-01');
INSERT INTO [RssInfo] VALUES ('Nature''s feed', 'http://feed', 'info', 'intro', 2);
INSERT INTO [RssInfo] VALUES ('Nature hidden', 'http://hidden', 'info', 'intro', 1);
