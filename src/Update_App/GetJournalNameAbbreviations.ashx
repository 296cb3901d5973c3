<%@ WebHandler Language="C#" Class="Update.GetJournalNameAbbreviations" %>
