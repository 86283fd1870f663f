CREATE TABLE [Log] (
    [Log_ID] INT IDENTITY(1, 1) PRIMARY KEY,
    [Log_Date] DATETIME NOT NULL,
    [Log_Message] NVARCHAR(MAX),
    [Log_ExceptionSource] NVARCHAR(MAX),
    [Log_StackTrace] NVARCHAR(MAX),
    [Log_HelpLink] NVARCHAR(MAX),
    [Log_InnerException] NVARCHAR(MAX),
    [Log_TargetSite] NVARCHAR(MAX)
);
GO

CREATE PROCEDURE [spr_Log_NewLog]
    @Log_Date DATETIME,
    @Log_Message NVARCHAR(MAX),
    @Log_ExceptionSource NVARCHAR(MAX),
    @Log_StackTrace NVARCHAR(MAX),
    @Log_HelpLink NVARCHAR(MAX),
    @Log_InnerException NVARCHAR(MAX),
    @Log_TargetSite NVARCHAR(MAX)
AS
    INSERT INTO [Log] ([Log_Date], [Log_Message], [Log_ExceptionSource], [Log_StackTrace], [Log_HelpLink],
        [Log_InnerException], [Log_TargetSite])
    VALUES (@Log_Date, @Log_Message, @Log_ExceptionSource, @Log_StackTrace, @Log_HelpLink,
        @Log_InnerException, @Log_TargetSite);
GO
