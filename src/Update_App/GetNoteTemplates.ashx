<%@ WebHandler Language="C#" Class="Update.GetNoteTemplates" %>
