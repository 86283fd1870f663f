CREATE TABLE [Log] ([ID] COUNTER PRIMARY KEY, [DateLog] DATETIME, [ExceptionMessage] MEMO, [StackTrace] MEMO, [ExceptionSource] MEMO, [HelpLink] MEMO, [InnerException] MEMO, [TargetSite] MEMO);
CREATE TABLE [ExceptionData] ([Ex_ID] LONG, [Data_Key] MEMO, [Data_Value] MEMO);
CREATE TABLE [Info] ([Info_Text] MEMO, [Info_Datetime] DATETIME);
CREATE TABLE [Debug] ([Debug_Text] MEMO, [Debug_Datetime] DATETIME);
