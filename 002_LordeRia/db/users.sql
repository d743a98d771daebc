-- The signed-in user (DravaNo.User) and the site's texts (DravaNo.Labels): their tables, one
-- function for each stored procedure they call, and the first account. Loaded after schema.sql.
-- A password is kept as the SHA-256 of the lower-case user name, ':' and the password.

-- The users table of schema.sql, with what signing in needs.
ALTER TABLE users
  ADD COLUMN username text UNIQUE,
  ADD COLUMN password text,
  ADD COLUMN issystemadmin int NOT NULL DEFAULT 0,
  ADD COLUMN agreedtomsa int NOT NULL DEFAULT 0;

CREATE TABLE userpasswordhistory (
  userid int NOT NULL REFERENCES users,
  password text NOT NULL,
  dateentered timestamp NOT NULL DEFAULT now()
);

CREATE TABLE labels (
  labelname varchar(50) PRIMARY KEY,
  labeltext text NOT NULL
);

CREATE FUNCTION passwordhash(p_username text, p_password text) RETURNS text AS
$$ SELECT encode(sha256(convert_to(lower(p_username) || ':' || p_password, 'UTF8')), 'hex') $$ LANGUAGE sql;

CREATE FUNCTION userlogin(p_username text, p_password text)
RETURNS TABLE("UserID" int, "UserName" text, "FirstName" text, "LastName" text, "IsSystemAdmin" int, "AgreedToMSA" int) AS
$$ SELECT userid, username, firstname, lastname, issystemadmin, agreedtomsa FROM users
   WHERE lower(username) = lower(p_username) AND password = passwordhash(p_username, p_password) $$ LANGUAGE sql;

CREATE FUNCTION usergetdata(p_userid int)
RETURNS TABLE("UserID" int, "UserName" text, "FirstName" text, "LastName" text, "IsSystemAdmin" int, "AgreedToMSA" int) AS
$$ SELECT userid, coalesce(username, ''), firstname, lastname, issystemadmin, agreedtomsa FROM users WHERE userid = p_userid $$ LANGUAGE sql;

-- 0 when the password is changed, 1 when there is no such user.
CREATE FUNCTION userchangepassword(p_userid int, p_password text, OUT return_value int) AS
$$
  WITH u AS (UPDATE users SET password = passwordhash(username, p_password) WHERE userid = p_userid RETURNING userid, password),
       h AS (INSERT INTO userpasswordhistory (userid, password) SELECT userid, password FROM u RETURNING 1)
  SELECT CASE WHEN count(*) = 1 THEN 0 ELSE 1 END FROM h
$$ LANGUAGE sql;

-- 1 when the password is one of the user's last 5 passwords, else 0.
CREATE FUNCTION userispasswordinhistory(p_userid int, p_password text) RETURNS TABLE("InHistory" int) AS
$$ SELECT count(*)::int FROM (SELECT h.password FROM userpasswordhistory h WHERE h.userid = p_userid
     ORDER BY h.dateentered DESC LIMIT 5) last5, users u
   WHERE u.userid = p_userid AND last5.password = passwordhash(u.username, p_password) $$ LANGUAGE sql;

CREATE FUNCTION useragreetomsa(p_userid int, OUT return_value int) AS
$$ UPDATE users SET agreedtomsa = 1 WHERE userid = p_userid RETURNING 0 $$ LANGUAGE sql;

CREATE FUNCTION labelsgetlist() RETURNS TABLE("LabelName" text, "LabelText" text) AS
$$ SELECT labelname, labeltext FROM labels $$ LANGUAGE sql;

-- The first account: user name admin, password Welcome1 (change it after signing in).
INSERT INTO users (username, password, firstname, lastname, issystemadmin)
  VALUES ('admin', passwordhash('admin', 'Welcome1'), 'System', 'Administrator', 1);
INSERT INTO userpasswordhistory (userid, password) SELECT userid, password FROM users WHERE username = 'admin';

INSERT INTO labels (labelname, labeltext) VALUES
  ('NavHome', 'Home'),
  ('NavUpload', 'Upload'),
  ('NavReports', 'Reports'),
  ('NavManageUG', 'User Groups'),
  ('NavReport1', 'File Uploads'),
  ('NavReport2', 'File Access'),
  ('NavReport3', 'Sign-ins'),
  ('NavMSA', 'Agreement'),
  ('LoginTitle', 'Sign In'),
  ('LoginUserNameRequired', 'Enter your user name.'),
  ('LoginUserNameInvalid', 'A user name has only letters, digits and the characters _ . @ -.'),
  ('LoginPasswordRequired', 'Enter your password.'),
  ('LoginPasswordInvalid', 'A password has at most 50 characters.'),
  ('LoginRememberMe', 'Remember my user name'),
  ('LoginButton', 'Sign In'),
  ('LoginError', 'Invalid user name or password.'),
  ('NoAccessTitle', 'No Access'),
  ('NoAccessDesc', 'You do not have access to the page you asked for.'),
  ('HelpTitle', 'Help'),
  ('HelpIntro', 'Each page of the site, and whom to ask about it.'),
  ('HelpFileUploadTitle', 'Uploading files'),
  ('HelpFileDownloadTitle', 'Downloading files'),
  ('HelpEntityTitle', 'Entities'),
  ('HelpEntityGroupTitle', 'Entity groups'),
  ('HelpUserTitle', 'Users'),
  ('HelpUserGroupTitle', 'User groups'),
  ('HelpReportTitle', 'Reports'),
  ('HelpContactAdmin', 'You are a system administrator of this site.'),
  ('HelpContactName', 'Your system administrator'),
  ('HelpContactEmail', 'admin@localhost'),
  ('HelpContactPhone', ''),
  ('MSATitle', 'Agreement'),
  ('MSADesc', 'Read the agreement for the use of this site.'),
  ('MSAText', 'Files that you upload or download through this site are handled according to the rules of the organization that runs it.'),
  ('MSAAgree', 'Choose Agree to accept the agreement, or Cancel to sign out.'),
  ('MSAAgreeButton', 'Agree'),
  ('MSACancelButton', 'Cancel'),
  ('PasswordTitle', 'Change a User''s Password'),
  ('PasswordParagraph', 'Enter the new password for {0} {1}.'),
  ('PasswordChanged', 'The password of {0} {1} has been changed.'),
  ('UserPasswordTitle', 'Change Your Password'),
  ('UserPasswordParagraph', 'Enter your new password twice.'),
  ('UserPasswordWarning', 'You will sign in with the new password from now on. Change your password?'),
  ('UserPasswordChanged', 'Your password has been changed.');

-- The texts of entities.aspx, entdetails.aspx and delete.aspx.
INSERT INTO labels (labelname, labeltext) VALUES
  ('EntitiesTitle', 'Entities'),
  ('EntitiesDesc', 'The entities that files go to. Search by the start of a name, or add one.'),
  ('EntitiesNotFound', 'There are no entities yet.'),
  ('EntitiesSearchNotFound', 'No entity''s name starts with "{0}".'),
  ('EntitiesSearchButton', 'Search'),
  ('EntitiesAddButton', 'Add Entity'),
  ('EntitiesNameInvalid', 'Search by letters, digits, spaces and the characters . , '' & ( ) / -.'),
  ('EntitiesPrevious', '< Previous'),
  ('EntitiesNext', 'Next >'),
  ('EntitiesColumnName', 'Name'),
  ('EntitiesColumnDescription', 'Description'),
  ('EntitiesEdit', 'Edit'),
  ('EntitiesEmail', 'E-mail'),
  ('EntitiesAccess', 'Access'),
  ('EntitiesDelete', 'Delete'),
  ('EntDetailsTitle', 'Entity'),
  ('EntDetailsParagraphAdd', 'Enter the new entity.'),
  ('EntDetailsParagraphEdit', 'Change the entity {0}.'),
  ('EntDetailsEntityName1', 'Name:'),
  ('EntDetailsEntityName2', 'Second name:'),
  ('EntDetailsExternalID', 'External ID:'),
  ('EntDetailsDescription', 'Description:'),
  ('EntDetailsExpireFiles', 'Keep files (days):'),
  ('EntDetailsMaxFileSize', 'Largest file:'),
  ('EntDetailsMaxRequestSize', 'Largest upload:'),
  ('EntDetailsEncryptFiles', 'Encrypt files:'),
  ('EntDetailsEncryptionKeySize', 'Key size (bits):'),
  ('EntDetailsNo', 'No'),
  ('EntDetailsYes', 'Yes'),
  ('EntDetailsEntityName1Required', 'Enter the name.'),
  ('EntDetailsEntityName1Invalid', 'A name has letters, digits, spaces and the characters . , '' & ( ) / -.'),
  ('EntDetailsEntityName2Required', 'Enter the second name.'),
  ('EntDetailsEntityName2Invalid', 'A second name has letters, digits, spaces and the characters . , '' & ( ) / -.'),
  ('EntDetailsExternalIDRequired', 'Enter the external ID.'),
  ('EntDetailsExternalIDInvalid', 'An external ID has letters, digits and the characters _ . -.'),
  ('EntDetailsDescriptionInvalid', 'A description has at most 100 characters, without < or >.'),
  ('EntDetailsExpireFilesInvalid', 'Keep files for a whole number of days, 0 or more.'),
  ('EntDetailsMaxFileSizeInvalid', 'The largest file is a number, 0 or more.'),
  ('EntDetailsMaxRequestSizeInvalid', 'The largest upload is a number, 0 or more.'),
  ('EntDetailsNotSaved', 'The entity was not saved (code {0}): an entity of the same names is there already, or the entity is gone.'),
  ('EntDetailsSubmitButton', 'Save'),
  ('EntDetailsCancelButton', 'Cancel'),
  ('DeleteTitle', 'Delete'),
  ('DeleteParagraph', 'Delete {0}?'),
  ('DeleteCannotDelete', '{0} cannot be deleted while other items are linked to it.'),
  ('DeleteFailed', '{0} was not deleted (code {1}).'),
  ('DeleteSubmitButton', 'Delete'),
  ('DeleteCancelButton', 'Cancel');

-- Users and user groups (LordeRia.UserGroup, DravaNo.User; users, usergroups, manageug, delete)
-- and the reports (LordeRia.Report; reports, report1-3, managereport): a report's page is
-- report<ReportID>.aspx.
ALTER TABLE users
  ADD COLUMN emailaddress text NOT NULL DEFAULT '',
  ADD COLUMN isdeleted int NOT NULL DEFAULT 0;

ALTER TABLE usergroup
  ADD COLUMN description text NOT NULL DEFAULT '',
  ADD COLUMN isdeleted int NOT NULL DEFAULT 0,
  ADD COLUMN dateentered timestamp NOT NULL DEFAULT localtimestamp,
  ADD COLUMN datelastmodified timestamp NOT NULL DEFAULT localtimestamp;

CREATE TABLE usergroupuser (
  usergroupid int NOT NULL REFERENCES usergroup,
  userid int NOT NULL REFERENCES users,
  PRIMARY KEY (usergroupid, userid));

CREATE TABLE report (
  reportid int PRIMARY KEY,
  reportname text NOT NULL,
  description text NOT NULL DEFAULT '',
  isforadminsonly int NOT NULL DEFAULT 0);

-- Who may run a report: a user or a user group in each row.
CREATE TABLE reportusergroupaccess (
  reportusergroupaccessid serial PRIMARY KEY,
  reportid int NOT NULL REFERENCES report,
  usergroupid int REFERENCES usergroup,
  userid int REFERENCES users,
  CHECK ((usergroupid IS NULL) <> (userid IS NULL)));

INSERT INTO report (reportid, reportname, description, isforadminsonly) VALUES
  (1, 'File Uploads', 'The files uploaded, by date, size, entity and user.', 0),
  (2, 'File Access', 'Who downloaded or uploaded which files, and when.', 0),
  (3, 'Sign-ins', 'Who signed in to the site, and when.', 1);

-- The stored procedures of LordeRia.UserGroup (usp_*; the lists page from p_intstartrowindex,
-- p_intmaximumrows of them (0: all), each row with the whole count in "totalItems") and of
-- DravaNo.User's adding and deleting of users (User*).

-- A deleted user no longer signs in.
CREATE OR REPLACE FUNCTION userlogin(p_username text, p_password text)
RETURNS TABLE("UserID" int, "UserName" text, "FirstName" text, "LastName" text, "IsSystemAdmin" int, "AgreedToMSA" int) AS
$$ SELECT userid, username, firstname, lastname, issystemadmin, agreedtomsa FROM users
   WHERE lower(username) = lower(p_username) AND password = passwordhash(p_username, p_password) AND isdeleted = 0 $$ LANGUAGE sql;

-- 0 and the new UserID, or 1 when the user name is taken.
CREATE FUNCTION useradd(INOUT p_userid int, p_username text, p_lastname text, OUT return_value int) AS $$
BEGIN
  IF EXISTS (SELECT 1 FROM users WHERE lower(username) = lower(trim(p_username))) THEN
    p_userid := NULL; return_value := 1; RETURN;
  END IF;
  INSERT INTO users (username, lastname) VALUES (trim(p_username), trim(p_lastname)) RETURNING userid INTO p_userid;
  return_value := 0;
END $$ LANGUAGE plpgsql;

CREATE FUNCTION usercandelete(p_userid int) RETURNS TABLE ("CanDelete" int) AS
$$ SELECT count(*)::int FROM users WHERE userid = p_userid AND isdeleted = 0 $$ LANGUAGE sql;

-- Flags the user deleted and takes them out of their groups and access rows: 0, or 1 when there
-- is no live user of that id.
CREATE FUNCTION userdelete(p_userid int, OUT return_value int) AS $$
BEGIN
  UPDATE users SET isdeleted = 1 WHERE userid = p_userid AND isdeleted = 0;
  IF NOT FOUND THEN return_value := 1; RETURN; END IF;
  DELETE FROM usergroupuser WHERE userid = p_userid;
  DELETE FROM entityusergroupaccess WHERE userid = p_userid;
  DELETE FROM reportusergroupaccess WHERE userid = p_userid;
  return_value := 0;
END $$ LANGUAGE plpgsql;

CREATE FUNCTION usp_getusergroups(p_intusergroupid int)
RETURNS TABLE ("intUserGroupID" int, "strUserGroupName" text, "strDescription" text, "isDeleted" int,
  "dateEntered" timestamp, "dateLastModified" timestamp, "totalUsers" int) AS $$
  SELECT g.usergroupid, g.usergroupname, g.description, g.isdeleted, g.dateentered, g.datelastmodified,
    (SELECT count(*)::int FROM usergroupuser x WHERE x.usergroupid = g.usergroupid)
  FROM usergroup g WHERE g.usergroupid = p_intusergroupid AND g.isdeleted = 0
$$ LANGUAGE sql;

CREATE FUNCTION usp_getusergroupbyusergroupname(p_strusergroupname text) RETURNS TABLE ("intUserGroupID" int) AS $$
  SELECT usergroupid FROM usergroup WHERE isdeleted = 0 AND lower(usergroupname) = lower(trim(p_strusergroupname))
$$ LANGUAGE sql;

-- 0 and the new id, or 1 when a live group of that name is there already.
CREATE FUNCTION usp_addusergroup(INOUT p_intusergroupid int, p_strusergroupname text, p_strdescription text,
  OUT return_value int) AS $$
BEGIN
  IF EXISTS (SELECT 1 FROM usp_getusergroupbyusergroupname(p_strusergroupname)) THEN
    p_intusergroupid := NULL; return_value := 1; RETURN;
  END IF;
  INSERT INTO usergroup (usergroupname, description) VALUES (trim(p_strusergroupname), coalesce(p_strdescription, ''))
  RETURNING usergroupid INTO p_intusergroupid;
  return_value := 0;
END $$ LANGUAGE plpgsql;

-- 0, or 1 when there is no such live group or another live group has the name.
CREATE FUNCTION usp_updateusergroup(p_intusergroupid int, p_strusergroupname text, p_strdescription text,
  OUT return_value int) AS $$
BEGIN
  UPDATE usergroup SET usergroupname = trim(p_strusergroupname), description = coalesce(p_strdescription, ''),
    datelastmodified = localtimestamp
  WHERE usergroupid = p_intusergroupid AND isdeleted = 0
    AND NOT EXISTS (SELECT 1 FROM usp_getusergroupbyusergroupname(p_strusergroupname) n WHERE n."intUserGroupID" <> p_intusergroupid);
  return_value := CASE WHEN FOUND THEN 0 ELSE 1 END;
END $$ LANGUAGE plpgsql;

-- The members that keep the group from being deleted.
CREATE FUNCTION usp_candeleteusergroup(p_intusergroupid int) RETURNS TABLE ("intUserID" int) AS $$
  SELECT userid FROM usergroupuser WHERE usergroupid = p_intusergroupid
$$ LANGUAGE sql;

-- Flags the group deleted and drops its access rows: 0, or 1 when there is no live group of that id.
CREATE FUNCTION usp_deleteusergroup(p_intusergroupid int, OUT return_value int) AS $$
BEGIN
  UPDATE usergroup SET isdeleted = 1, datelastmodified = localtimestamp WHERE usergroupid = p_intusergroupid AND isdeleted = 0;
  IF NOT FOUND THEN return_value := 1; RETURN; END IF;
  DELETE FROM entityusergroupaccess WHERE usergroupid = p_intusergroupid;
  DELETE FROM reportusergroupaccess WHERE usergroupid = p_intusergroupid;
  return_value := 0;
END $$ LANGUAGE plpgsql;

-- The live groups whose name starts with p_strusergroupname, by name.
CREATE FUNCTION usp_getusergrouplist(p_strusergroupname text, p_intstartrowindex int DEFAULT 0, p_intmaximumrows int DEFAULT 0,
  p_strorderbydirection text DEFAULT 'ASC')
RETURNS TABLE ("intUserGroupID" int, "strUserGroupName" text, "strDescription" text, "totalUsers" int, "totalItems" int) AS $$
  SELECT g.usergroupid, g.usergroupname, g.description,
    (SELECT count(*)::int FROM usergroupuser x WHERE x.usergroupid = g.usergroupid), (count(*) OVER ())::int
  FROM usergroup g WHERE g.isdeleted = 0 AND namematch(g.usergroupname, p_strusergroupname)
  ORDER BY CASE WHEN isdesc(p_strorderbydirection) THEN g.usergroupname END DESC,
    CASE WHEN NOT isdesc(p_strorderbydirection) THEN g.usergroupname END, g.usergroupid
  OFFSET coalesce(p_intstartrowindex, 0) LIMIT pagelimit(p_intmaximumrows)
$$ LANGUAGE sql;

-- Live users in the group ('Assigned'), not in it ('Unassigned'), or all, by user name and last
-- name, sorted by the column named.
CREATE FUNCTION usp_getuserlistbyusernamelastname(p_intusergroupid int, p_strusername text, p_strlastname text,
  p_strquerytype text, p_intstartrowindex int DEFAULT 0, p_intmaximumrows int DEFAULT 0,
  p_strsortcolumn text DEFAULT NULL, p_strorderbydirection text DEFAULT 'ASC')
RETURNS TABLE ("intUserID" int, "strUserName" text, "strFirstName" text, "strLastName" text, "intIsSystemAdmin" int,
  "strEmailAddress" text, "totalItems" int) AS $$
  SELECT userid, coalesce(username, ''), firstname, lastname, issystemadmin, emailaddress, (count(*) OVER ())::int FROM (
    SELECT u.*, CASE lower(coalesce(p_strsortcolumn, '')) WHEN 'strusername' THEN lower(coalesce(u.username, ''))
      WHEN 'strfirstname' THEN lower(u.firstname) WHEN 'intissystemadmin' THEN u.issystemadmin::text
      ELSE lower(u.lastname) END s
    FROM users u WHERE u.isdeleted = 0 AND namematch(coalesce(u.username, ''), p_strusername) AND namematch(u.lastname, p_strlastname)
      AND CASE lower(coalesce(p_strquerytype, ''))
        WHEN 'assigned' THEN EXISTS (SELECT 1 FROM usergroupuser x WHERE x.userid = u.userid AND x.usergroupid = p_intusergroupid)
        WHEN 'unassigned' THEN NOT EXISTS (SELECT 1 FROM usergroupuser x WHERE x.userid = u.userid AND x.usergroupid = p_intusergroupid)
        ELSE true END) u
  ORDER BY CASE WHEN isdesc(p_strorderbydirection) THEN s END DESC, CASE WHEN NOT isdesc(p_strorderbydirection) THEN s END, userid
  OFFSET coalesce(p_intstartrowindex, 0) LIMIT pagelimit(p_intmaximumrows)
$$ LANGUAGE sql;

CREATE FUNCTION usp_addusergroupuser(p_intusergroupid int, p_intuserid int, OUT return_value int) AS $$
  INSERT INTO usergroupuser VALUES (p_intusergroupid, p_intuserid) ON CONFLICT DO NOTHING;
  SELECT 0
$$ LANGUAGE sql;

CREATE FUNCTION usp_deleteusergroupuser(p_intusergroupid int, p_intuserid int, OUT return_value int) AS $$
  DELETE FROM usergroupuser WHERE usergroupid = p_intusergroupid AND userid = p_intuserid;
  SELECT 0
$$ LANGUAGE sql;

-- Entities (by their two names) and entity groups (by the first name only) whose files the group
-- may reach ('Assigned': an access row of the group for the entity, or for the entity group),
-- may not ('Unassigned'), or all.
CREATE FUNCTION usp_getentityandentitygrouplist(p_intusergroupid int, p_strsearchname text, p_strsearchname2 text,
  p_strquerytype text, p_intstartrowindex int DEFAULT 0, p_intmaximumrows int DEFAULT 0, p_strorderbydirection text DEFAULT 'ASC')
RETURNS TABLE ("intEntityID" int, "intEntityGroupID" int, "strName" text, "totalItems" int) AS $$
  SELECT e, g, n, (count(*) OVER ())::int FROM (
    SELECT e.entityid, NULL::int, trim(e.entityname1 || ' ' || e.entityname2), EXISTS (SELECT 1 FROM entityusergroupaccess a
      WHERE a.entityid = e.entityid AND a.entitygroupid IS NULL AND a.usergroupid = p_intusergroupid)
    FROM entity e WHERE e.isdeleted = 0 AND namematch(e.entityname1, p_strsearchname) AND namematch(e.entityname2, p_strsearchname2)
    UNION ALL
    SELECT NULL, g.entitygroupid, g.entitygroupname, EXISTS (SELECT 1 FROM entityusergroupaccess a
      WHERE a.entitygroupid = g.entitygroupid AND a.usergroupid = p_intusergroupid)
    FROM entitygroup g WHERE g.isdeleted = 0 AND namematch(g.entitygroupname, p_strsearchname)
      AND coalesce(trim(p_strsearchname2), '') = '') l (e, g, n, assigned)
  WHERE CASE lower(coalesce(p_strquerytype, '')) WHEN 'assigned' THEN assigned WHEN 'unassigned' THEN NOT assigned ELSE true END
  ORDER BY CASE WHEN isdesc(p_strorderbydirection) THEN n END DESC, CASE WHEN NOT isdesc(p_strorderbydirection) THEN n END, g, e
  OFFSET coalesce(p_intstartrowindex, 0) LIMIT pagelimit(p_intmaximumrows)
$$ LANGUAGE sql;

-- Access of the group to an entity, or to each entity of an entity group, as managessg gives it.
CREATE FUNCTION usp_addusergroupfileaccess(p_intusergroupid int, p_intentityid int, p_intentitygroupid int,
  OUT return_value int) AS $$
  INSERT INTO entityusergroupaccess (entitygroupid, entityid, usergroupid)
    SELECT p_intentitygroupid, x.entityid, p_intusergroupid
    FROM (SELECT p_intentityid WHERE p_intentitygroupid IS NULL
          UNION SELECT entityid FROM entityentitygroup WHERE entitygroupid = p_intentitygroupid) x (entityid)
    WHERE NOT EXISTS (SELECT 1 FROM entityusergroupaccess a WHERE a.usergroupid = p_intusergroupid
      AND a.entityid = x.entityid AND a.entitygroupid IS NOT DISTINCT FROM p_intentitygroupid);
  SELECT 0
$$ LANGUAGE sql;

CREATE FUNCTION usp_deleteusergroupfileaccess(p_intusergroupid int, p_intentityid int, p_intentitygroupid int,
  OUT return_value int) AS $$
  DELETE FROM entityusergroupaccess WHERE usergroupid = p_intusergroupid AND CASE WHEN p_intentitygroupid IS NULL
    THEN entitygroupid IS NULL AND entityid = p_intentityid ELSE entitygroupid = p_intentitygroupid END;
  SELECT 0
$$ LANGUAGE sql;

-- Reports that the group may run ('Assigned'), may not ('Unassigned'), or all, by name.
CREATE FUNCTION usp_getreportlist(p_intusergroupid int, p_strreportname text, p_strquerytype text,
  p_intstartrowindex int DEFAULT 0, p_intmaximumrows int DEFAULT 0, p_strorderbydirection text DEFAULT 'ASC')
RETURNS TABLE ("intReportID" int, "strReportName" text, "strDescription" text, "isForAdminsOnly" int, "totalItems" int) AS $$
  SELECT r.reportid, r.reportname, r.description, r.isforadminsonly, (count(*) OVER ())::int FROM report r
  WHERE namematch(r.reportname, p_strreportname) AND CASE lower(coalesce(p_strquerytype, ''))
    WHEN 'assigned' THEN EXISTS (SELECT 1 FROM reportusergroupaccess a WHERE a.reportid = r.reportid AND a.usergroupid = p_intusergroupid)
    WHEN 'unassigned' THEN NOT EXISTS (SELECT 1 FROM reportusergroupaccess a WHERE a.reportid = r.reportid AND a.usergroupid = p_intusergroupid)
    ELSE true END
  ORDER BY CASE WHEN isdesc(p_strorderbydirection) THEN r.reportname END DESC,
    CASE WHEN NOT isdesc(p_strorderbydirection) THEN r.reportname END, r.reportid
  OFFSET coalesce(p_intstartrowindex, 0) LIMIT pagelimit(p_intmaximumrows)
$$ LANGUAGE sql;

CREATE FUNCTION usp_addusergroupreportaccess(p_intusergroupid int, p_intreportid int, OUT return_value int) AS $$
  INSERT INTO reportusergroupaccess (reportid, usergroupid) SELECT p_intreportid, p_intusergroupid
  WHERE NOT EXISTS (SELECT 1 FROM reportusergroupaccess WHERE reportid = p_intreportid AND usergroupid = p_intusergroupid);
  SELECT 0
$$ LANGUAGE sql;

CREATE FUNCTION usp_deleteusergroupreportaccess(p_intusergroupid int, p_intreportid int, OUT return_value int) AS $$
  DELETE FROM reportusergroupaccess WHERE reportid = p_intreportid AND usergroupid = p_intusergroupid;
  SELECT 0
$$ LANGUAGE sql;

-- schema.sql's lists of users and user groups (for an entity, for an entity group), without
-- the deleted ones.
CREATE OR REPLACE FUNCTION uugfor(p_entityid int, p_lastname text, p_firstname text, p_querytype text)
RETURNS TABLE (usergroupid int, userid int, name text) AS $$
  SELECT * FROM (
    SELECT g.usergroupid, NULL::int, g.usergroupname FROM usergroup g
    WHERE g.isdeleted = 0 AND namematch(g.usergroupname, p_lastname) AND coalesce(trim(p_firstname), '') = ''
    UNION ALL
    SELECT NULL::int, u.userid, u.lastname || ', ' || u.firstname FROM users u
    WHERE u.isdeleted = 0 AND namematch(u.lastname, p_lastname) AND namematch(u.firstname, p_firstname)) l (ug, u, n)
  WHERE CASE lower(coalesce(p_querytype, ''))
    WHEN 'assigned' THEN EXISTS (SELECT 1 FROM entityusergroupaccess a WHERE a.entityid = p_entityid AND a.entitygroupid IS NULL
      AND a.usergroupid IS NOT DISTINCT FROM l.ug AND a.userid IS NOT DISTINCT FROM l.u)
    WHEN 'unassigned' THEN NOT EXISTS (SELECT 1 FROM entityusergroupaccess a WHERE a.entityid = p_entityid AND a.entitygroupid IS NULL
      AND a.usergroupid IS NOT DISTINCT FROM l.ug AND a.userid IS NOT DISTINCT FROM l.u)
    ELSE true END
$$ LANGUAGE sql;

CREATE OR REPLACE FUNCTION usp_getuserandusergrouplistbyuserlastnamefirstname(p_intentitygroupid int, p_strlastname text,
  p_strfirstname text, p_strquerytype text, p_intstartrowindex int DEFAULT NULL, p_strsortcolumn text DEFAULT NULL)
RETURNS TABLE ("intUserGroupID" int, "strUserGroupName" text, "intUserID" int, "strUserLastName" text, "strUserFirstName" text,
  "strUserMiddleName" text, "strInstitutionalIdentifier" text, "intUserAndUserGroupCount" int) AS $$
  SELECT l.*, (count(*) OVER ())::int FROM (
    SELECT g.usergroupid, g.usergroupname, NULL::int, NULL, NULL, NULL, NULL FROM usergroup g
    WHERE g.isdeleted = 0 AND namematch(g.usergroupname, p_strlastname) AND coalesce(trim(p_strfirstname), '') = ''
    UNION ALL
    SELECT NULL, NULL, u.userid, u.lastname, u.firstname, u.middlename, u.institutionalidentifier FROM users u
    WHERE u.isdeleted = 0 AND namematch(u.lastname, p_strlastname) AND namematch(u.firstname, p_strfirstname)) l (ug, ugn, u, ln, fn, mn, ii)
  WHERE CASE lower(coalesce(p_strquerytype, ''))
    WHEN 'assigned' THEN EXISTS (SELECT 1 FROM entityusergroupaccess a WHERE a.entitygroupid = p_intentitygroupid
      AND a.usergroupid IS NOT DISTINCT FROM l.ug AND a.userid IS NOT DISTINCT FROM l.u)
    WHEN 'unassigned' THEN NOT EXISTS (SELECT 1 FROM entityusergroupaccess a WHERE a.entitygroupid = p_intentitygroupid
      AND a.usergroupid IS NOT DISTINCT FROM l.ug AND a.userid IS NOT DISTINCT FROM l.u)
    ELSE true END
  ORDER BY coalesce(l.ln, l.ugn), l.fn
$$ LANGUAGE sql;

-- The first administrator's address, for the mail that manageug sends to the administrators.
UPDATE users SET emailaddress = 'admin@localhost' WHERE username = 'admin';

-- The texts of users, usergroups, manageug and delete's user and user group cases (ILType and
-- STGType name the list and assign messages).
INSERT INTO labels (labelname, labeltext) VALUES
  ('UsersAssignedPageAndMasterTitle', 'Users'),
  ('UsersDesc', 'Search the users by last name and user name, or type a user name and a last name and choose Add User. A new user signs in once you have set their password.'),
  ('UsersLastName', 'Last name:'),
  ('UsersUserName', 'User name:'),
  ('UsersSearchButton', 'Search'),
  ('UsersAddNewButton', 'Add User'),
  ('UsersLastNameInvalid', 'A last name has only letters, digits, spaces and the characters . , '' -.'),
  ('UsersUserNameInvalid', 'A user name has only letters, digits and the characters _ . @ -.'),
  ('UsersPrevious', 'Previous'),
  ('UsersNext', 'Next'),
  ('UsersColumnUserName', 'User Name'),
  ('UsersColumnFirstName', 'First Name'),
  ('UsersColumnLastName', 'Last Name'),
  ('UsersColumnSystemAdmin', 'System Administrator'),
  ('UsersYes', 'Yes'),
  ('UsersNo', 'No'),
  ('UsersChangePassword', 'Change password'),
  ('UsersDelete', 'Delete'),
  ('UsersAddRequired', 'Type both a user name and a last name to add a user.'),
  ('UsersUserNameTaken', 'The user name {0} is taken.'),
  ('UsersAdded', 'The user {0} has been added: set their password with Change password.'),
  ('UsersAssignedFound', '{0} users.'),
  ('UsersAssignedSearchFound', '{0} users match the search.'),
  ('UsersAssignedNotFound', 'There are no users.'),
  ('UsersAssignedSearchNotFound', 'No user matches the search.'),
  ('UserGroupsAssignedPageAndMasterTitle', 'User Groups'),
  ('UserGroupsDesc', 'Search the user groups by name, or type a new name and choose Add User Group. Choose Users to put users in a group or take them out; users are added on the <a href="users.aspx">Users</a> page.'),
  ('UserGroupsSearchButton', 'Search'),
  ('UserGroupsAddNewButton', 'Add User Group'),
  ('UserGroupsNameInvalid', 'A user group name has only letters, digits, spaces and the characters . , '' & ( ) -.'),
  ('UserGroupsPrevious', 'Previous'),
  ('UserGroupsNext', 'Next'),
  ('UserGroupsColumnName', 'User Group'),
  ('UserGroupsColumnDescription', 'Description'),
  ('UserGroupsColumnUsers', 'Users'),
  ('UserGroupsColumnReports', 'Reports'),
  ('UserGroupsDeleteChecked', 'Delete checked'),
  ('UserGroupsEditDescription', 'Edit'),
  ('UserGroupsSaveDescription', 'Save'),
  ('UserGroupsViewReports', 'View reports'),
  ('UserGroupsHideReports', 'Hide'),
  ('UserGroupsNoReports', 'No reports.'),
  ('UserGroupsManageUsers', 'Users'),
  ('UserGroupsDelete', 'Delete'),
  ('UserGroupsNameRequired', 'Type the name of the user group to add.'),
  ('UserGroupsNameTaken', 'There is a user group named {0} already.'),
  ('UserGroupsAdded', 'The user group {0} has been added.'),
  ('UserGroupsDeleted', 'Deleted: {0}.'),
  ('UserGroupsNotDeleted', 'These user groups still have users and were not deleted: {0}.'),
  ('UserGroupsAssignedFound', '{0} user groups.'),
  ('UserGroupsAssignedSearchFound', '{0} user groups match the search.'),
  ('UserGroupsAssignedNotFound', 'There are no user groups.'),
  ('UserGroupsAssignedSearchNotFound', 'No user group matches the search.'),
  ('ManageUGLastName', 'Last name:'),
  ('ManageUGUserName', 'User name:'),
  ('ManageUGSearchButton', 'Search'),
  ('ManageUGAddNewButton', 'Add Users'),
  ('ManageUGSubmitButton', 'Submit'),
  ('ManageUGCancelButton', 'Cancel'),
  ('ManageUGLastNameInvalid', 'A last name has only letters, digits, spaces and the characters . , '' -.'),
  ('ManageUGUserNameInvalid', 'A user name has only letters, digits and the characters _ . @ -.'),
  ('ManageUGNoneChecked', 'Check at least one user.'),
  ('ManageUGPrevious', 'Previous'),
  ('ManageUGNext', 'Next'),
  ('ManageUGColumnUserName', 'User Name'),
  ('ManageUGColumnFirstName', 'First Name'),
  ('ManageUGColumnLastName', 'Last Name'),
  ('ManageUGCheckBoxRemoveHeader', 'Remove'),
  ('ManageUGCheckBoxAddHeader', 'Add'),
  ('ManageUGAssignedMasterPageTitle', 'Users in {0}'),
  ('ManageUGUnassignedMasterPageTitle', 'Add Users to {0}'),
  ('ManageUGAssignedListTitle', 'The users in the user group {0}: check those to take out and choose Submit, or choose Add Users.'),
  ('ManageUGUnassignedListTitle', 'The users not in the user group {0}: check those to put in and choose Submit.'),
  ('ManageUGAssignedFound', '{0} users.'),
  ('ManageUGAssignedSearchFound', '{0} users match the search.'),
  ('ManageUGAssignedNotFound', 'The group has no users.'),
  ('ManageUGAssignedSearchNotFound', 'No user in the group matches the search.'),
  ('ManageUGUnassignedFound', '{0} users.'),
  ('ManageUGUnassignedSearchFound', '{0} users match the search.'),
  ('ManageUGUnassignedNotFound', 'Every user is in the group.'),
  ('ManageUGUnassignedSearchNotFound', 'No user outside the group matches the search.'),
  ('ManageUGSuccessAssign', 'Put in the group: {0}.'),
  ('ManageUGSuccessUnassign', 'Taken out of the group: {0}.'),
  ('ManageUGFailed', 'The users could not be changed.'),
  ('ManageUGMailAdminSubject', 'User group {0} changed'),
  ('ManageUGMailUserSubject', 'Your user group {0}'),
  ('ManageUGMailAdminAssign', '{0} put these users in the user group {1}: {2}.'),
  ('ManageUGMailAdminUnassign', '{0} took these users out of the user group {1}: {2}.'),
  ('ManageUGMailUserAssign', '{0} put you in the user group {1}.'),
  ('ManageUGMailUserUnassign', '{0} took you out of the user group {1}.'),
  ('ManageUGMailFailed', 'The mail to {0} could not be sent.'),
  ('DeleteUserSelf', 'You cannot delete yourself.');

-- download.aspx
INSERT INTO labels (labelname, labeltext) VALUES
  ('DownloadTitle', 'Files'),
  ('DownloadFilesFound', 'The files you may download: choose a file''s name to download it.'),
  ('DownloadFilesNotFound', 'No files were found.'),
  ('DownloadAssignSelect', 'Check the entities to give the files to, then choose Assign to Entities.'),
  ('DownloadEntitiesNotFound', 'There is no entity you may give files to.'),
  ('DownloadAssigned', 'The files were assigned.'),
  ('DownloadDeleted', 'The files were deleted.'),
  ('DownloadNameInvalid', 'Search by letters, digits, spaces and the characters _ . , '' & ( ) / -.'),
  ('DownloadDateInvalid', 'Enter a date such as 2026-01-31.'),
  ('DownloadEndBeforeStart', 'The end date is before the start date.'),
  ('DownloadSizeInvalid', 'A size is a whole number of KB.'),
  ('DownloadNoFileChecked', 'Check at least one file.'),
  ('DownloadNoEntityChecked', 'Check at least one entity.');

-- Texts of the entity group pages (entitygroups, entgroupdetails, manageeg, manageemail, managessg);
-- the list and assign messages are named after the page and DravaNo.Enums' ILType, STGType, MGMType
-- and CTMType members. {0} is the name of the entity group or entity managed.
INSERT INTO labels (labelname, labeltext) VALUES
  ('EntityGroupsAssignedPageAndMasterTitle', 'Entity Groups'),
  ('EntityGroupsAssignedFound', 'Choose what to do with an entity group, or add a new one.'),
  ('EntityGroupsAssignedSearchFound', 'The entity groups whose names begin with the text searched for.'),
  ('EntityGroupsAssignedSearchNotFound', 'No entity group''s name begins with the text searched for.'),
  ('EntityGroupsAssignedNotFound', 'There are no entity groups yet. Choose Add to add one.'),
  ('EntityGroupsAddNewButton', 'Add'),
  ('EntityGroupsColumnHeaderText1', 'Entity Group'),
  ('EntityGroupsSearch', 'Search'),
  ('EntityGroupsSearchInvalid', 'A group name has at most 50 letters, digits, spaces and the characters _ . & '' ( ) -.'),
  ('EntityGroupsPrevious', 'Previous'),
  ('EntityGroupsNext', 'Next'),
  ('EntityGroupsEdit', 'Edit'),
  ('EntityGroupsEntities', 'Entities'),
  ('EntityGroupsEmail', 'E-mail Recipients'),
  ('EntityGroupsAccess', 'Users and User Groups'),
  ('EntityGroupsDelete', 'Delete'),
  ('EntGroupDetailsAddTitle', 'Add an Entity Group'),
  ('EntGroupDetailsEditTitle', 'Edit an Entity Group'),
  ('EntGroupDetailsParagraph', 'Enter the name of the entity group and a description.'),
  ('EntGroupDetailsName', 'Name:'),
  ('EntGroupDetailsNameRequired', 'Enter the name of the entity group.'),
  ('EntGroupDetailsNameInvalid', 'A group name has at most 50 letters, digits, spaces and the characters _ . & '' ( ) -.'),
  ('EntGroupDetailsNameTaken', 'Another entity group has this name.'),
  ('EntGroupDetailsDescription', 'Description:'),
  ('EntGroupDetailsDescriptionInvalid', 'A description has at most 255 characters, and no < or >.'),
  ('EntGroupDetailsSubmit', 'Save'),
  ('EntGroupDetailsCancel', 'Cancel'),
  ('ManageEGAssignedMasterPageTitle', 'Entities of {0}'),
  ('ManageEGUnassignedMasterPageTitle', 'Add Entities to {0}'),
  ('ManageEGAssignedFound', 'The entities in the group {0}. Check those to remove from it.'),
  ('ManageEGAssignedSearchFound', 'The entities in the group {0} whose names begin with the text searched for.'),
  ('ManageEGAssignedSearchNotFound', 'No entity in the group {0} has a name that begins with the text searched for.'),
  ('ManageEGAssignedNotFound', 'The group {0} has no entities yet. Choose Add to add some.'),
  ('ManageEGUnassignedFound', 'The entities not in the group {0}. Check those to add to it.'),
  ('ManageEGUnassignedSearchFound', 'The entities not in the group {0} whose names begin with the text searched for.'),
  ('ManageEGUnassignedSearchNotFound', 'No entity outside the group {0} has a name that begins with the text searched for.'),
  ('ManageEGUnassignedNotFound', 'Every entity is in the group {0} already.'),
  ('ManageEGSuccessAssign', 'The entities checked have been added to the group {0}.'),
  ('ManageEGSuccessUnassign', 'The entities checked have been removed from the group {0}.'),
  ('ManageEGAssignedListTitle', 'Entity'),
  ('ManageEGUnassignedListTitle', 'Entity'),
  ('ManageEGCheckBoxAddHeader', 'Add'),
  ('ManageEGCheckBoxRemoveHeader', 'Remove'),
  ('ManageEGAddNewButton', 'Add'),
  ('ManageEGAssignButton', 'Add Checked'),
  ('ManageEGUnassignButton', 'Remove Checked'),
  ('ManageEGSearch', 'Search'),
  ('ManageEGCancel', 'Cancel'),
  ('ManageEGSearchInvalid', 'An entity name has at most 50 letters, digits, spaces and the characters _ . & '' ( ) -.'),
  ('ManageEGNothingChecked', 'Check at least one entity.'),
  ('ManageEGPrevious', 'Previous'),
  ('ManageEGNext', 'Next'),
  ('ManageEmailAssignedMasterPageTitle', 'E-mail Recipients of {0}'),
  ('ManageEmailUnassignedMasterPageTitle', 'Add E-mail Recipients to {0}'),
  ('ManageEmailAssignedFound', 'The e-mail addresses that mail about {0} goes to. Check those to remove.'),
  ('ManageEmailAssignedSearchFound', 'The e-mail addresses of {0} that begin with the text searched for.'),
  ('ManageEmailAssignedSearchNotFound', 'No e-mail address of {0} begins with the text searched for.'),
  ('ManageEmailAssignedNotFound', 'No mail about {0} goes to any e-mail address yet. Choose Add to add some.'),
  ('ManageEmailUnassignedFound', 'The e-mail addresses that {0} does not have. Check those to add, or type a new address and choose Add Checked.'),
  ('ManageEmailUnassignedSearchFound', 'The e-mail addresses that {0} does not have and that begin with the text searched for.'),
  ('ManageEmailUnassignedSearchNotFound', 'No e-mail address that {0} does not have begins with the text searched for. Choose Add Checked to add it as a new address.'),
  ('ManageEmailUnassignedNotFound', 'There is no other e-mail address yet. Type a new address and choose Add Checked.'),
  ('ManageEmailSuccessAssign', 'The e-mail addresses have been added to {0}.'),
  ('ManageEmailSuccessUnassign', 'The e-mail addresses checked have been removed from {0}.'),
  ('ManageEmailAssignedListTitle', 'E-mail Address'),
  ('ManageEmailUnassignedListTitle', 'E-mail Address'),
  ('ManageEmailCheckBoxAddHeader', 'Add'),
  ('ManageEmailCheckBoxRemoveHeader', 'Remove'),
  ('ManageEmailAddNewButton', 'Add'),
  ('ManageEmailAssignButton', 'Add Checked'),
  ('ManageEmailUnassignButton', 'Remove Checked'),
  ('ManageEmailSearch', 'Search'),
  ('ManageEmailCancel', 'Cancel'),
  ('ManageEmailAddressInvalid', 'Enter a valid e-mail address, such as name@example.org.'),
  ('ManageEmailNothingChecked', 'Check at least one e-mail address, or type a new one.'),
  ('ManageEmailPrevious', 'Previous'),
  ('ManageEmailNext', 'Next'),
  ('ManageSSGAssignedMasterPageTitle', 'Who May Reach {0}'),
  ('ManageSSGUnassignedMasterPageTitle', 'Give Access to {0}'),
  ('ManageSSGAssignedFound', 'The users and user groups that may reach the files of {0}. Check those to take their access away.'),
  ('ManageSSGAssignedSearchFound', 'The users and user groups with access to {0} whose names begin with the text searched for.'),
  ('ManageSSGAssignedSearchNotFound', 'No user or user group with access to {0} has a name that begins with the text searched for.'),
  ('ManageSSGAssignedNotFound', 'No user or user group may reach the files of {0} yet. Choose Add to give access.'),
  ('ManageSSGUnassignedFound', 'The users and user groups without access to {0}. Check those to give access.'),
  ('ManageSSGUnassignedSearchFound', 'The users and user groups without access to {0} whose names begin with the text searched for.'),
  ('ManageSSGUnassignedSearchNotFound', 'No user or user group without access to {0} has a name that begins with the text searched for.'),
  ('ManageSSGUnassignedNotFound', 'Every user and user group may reach the files of {0} already.'),
  ('ManageSSGSuccessAssign', 'The users and user groups checked may now reach the files of {0}.'),
  ('ManageSSGSuccessUnassign', 'The users and user groups checked may no longer reach the files of {0}.'),
  ('ManageSSGNoEntities', 'The group {0} has no entities yet: add entities to it before giving access to it.'),
  ('ManageSSGAssignedListTitle', 'User or User Group'),
  ('ManageSSGUnassignedListTitle', 'User or User Group'),
  ('ManageSSGCheckBoxAddHeader', 'Give Access'),
  ('ManageSSGCheckBoxRemoveHeader', 'Take Away'),
  ('ManageSSGAddNewButton', 'Add'),
  ('ManageSSGAssignButton', 'Give Access'),
  ('ManageSSGUnassignButton', 'Take Access Away'),
  ('ManageSSGSearch', 'Search'),
  ('ManageSSGCancel', 'Cancel'),
  ('ManageSSGSearchInvalid', 'Search by a group''s name or a user''s last name (and first name after a comma): letters, digits, spaces and _ . , & '' ( ) -.'),
  ('ManageSSGNothingChecked', 'Check at least one user or user group.'),
  ('ManageSSGPrevious', 'Previous'),
  ('ManageSSGNext', 'Next');

------------------------------------------------------------------------------------------------
-- Reports: LordeRia.Report, the report pages (reports, managereport, report1 to report3) and the
-- sign-in record that login.aspx keeps (DravaNo.User.AddLogin) for the sign-in report.

-- Each sign-in through login.aspx, right (1) or wrong (0).
CREATE TABLE userlogin (
  userloginid serial PRIMARY KEY,
  username text NOT NULL,
  logindate timestamp NOT NULL DEFAULT localtimestamp,
  loginstatus int NOT NULL);

CREATE FUNCTION useraddlogin(p_username text, p_loginstatus int, OUT return_value int) AS
$$ INSERT INTO userlogin (username, loginstatus) VALUES (p_username, p_loginstatus) RETURNING 0 $$ LANGUAGE sql;

CREATE FUNCTION usergetemailaddress(p_userid int) RETURNS TABLE ("EmailAddress" text) AS
$$ SELECT emailaddress FROM users WHERE userid = p_userid $$ LANGUAGE sql;

-- A report's order: its rows' key (a column value, or the row's date as sortable text) ascending or
-- descending, then the date.
CREATE FUNCTION reportkey(p_column text, p_pairs text[], p_date timestamp) RETURNS text AS $$
  SELECT coalesce((SELECT lower(p_pairs[i + 1]) FROM generate_subscripts(p_pairs, 1) i
    WHERE i % 2 = 1 AND lower(p_pairs[i]) = lower(p_column)), to_char(p_date, 'YYYYMMDDHH24MISSUS'))
$$ LANGUAGE sql IMMUTABLE;

-- The sign-ins from p_startdate to the end of p_enddate, by status ('Succeeded', 'Failed', else
-- all) and the start of the user's last and first name, ordered by p_orderbycolumn.
CREATE FUNCTION reportgetloginreportdata(p_orderbycolumn text DEFAULT NULL, p_orderbydirection text DEFAULT NULL,
  p_lastname text DEFAULT NULL, p_firstname text DEFAULT NULL, p_startdate timestamp DEFAULT NULL,
  p_enddate timestamp DEFAULT NULL, p_loginstatus text DEFAULT NULL)
RETURNS TABLE ("UserName" text, "LastName" text, "FirstName" text, "LoginDate" timestamp, "LoginStatus" int) AS $$
  SELECT un, ln, fn, ld, ls FROM (
    SELECT h.username, coalesce(u.lastname, ''), coalesce(u.firstname, ''), h.logindate, h.loginstatus
    FROM userlogin h LEFT JOIN users u ON lower(u.username) = lower(h.username)
    WHERE (p_startdate IS NULL OR h.logindate >= p_startdate) AND (p_enddate IS NULL OR h.logindate < p_enddate + interval '1 day')
      AND CASE lower(coalesce(p_loginstatus, '')) WHEN 'succeeded' THEN h.loginstatus = 1 WHEN 'failed' THEN h.loginstatus = 0 ELSE true END
  ) l (un, ln, fn, ld, ls), reportkey(p_orderbycolumn, ARRAY['UserName', un, 'LastName', ln, 'FirstName', fn, 'LoginStatus', ls::text], ld) k
  WHERE namematch(ln, p_lastname) AND namematch(fn, p_firstname)
  ORDER BY CASE WHEN isdesc(p_orderbydirection) THEN k END DESC, CASE WHEN NOT isdesc(p_orderbydirection) THEN k END, ld
$$ LANGUAGE sql;

-- One report (Report.GetData), with the number of reports.
CREATE FUNCTION reportgetdata(p_reportid int)
RETURNS TABLE ("ReportID" int, "ReportName" text, "Description" text, "IsForAdminsOnly" int, "TotalItems" int) AS $$
  SELECT r.reportid, r.reportname, r.description, r.isforadminsonly, (SELECT count(*)::int FROM report)
  FROM report r WHERE r.reportid = p_reportid
$$ LANGUAGE sql;

-- 1 when the user, or a user group of the user, may run the report and it is not for administrators only.
CREATE FUNCTION reportcanaccessreport(p_reportid int, p_userid int) RETURNS TABLE ("CanAccess" int) AS $$
  SELECT count(*)::int FROM report r WHERE r.reportid = p_reportid AND r.isforadminsonly = 0
    AND EXISTS (SELECT 1 FROM reportusergroupaccess a WHERE a.reportid = r.reportid AND (a.userid = p_userid
      OR a.usergroupid IN (SELECT g.usergroupid FROM usergroupuser g WHERE g.userid = p_userid)))
$$ LANGUAGE sql;

-- Live users and user groups in one list; 'Assigned' are those who may run the report.
CREATE FUNCTION reportuugfor(p_reportid int, p_lastname text, p_firstname text, p_querytype text)
RETURNS TABLE (usergroupid int, userid int, name text) AS $$
  SELECT * FROM (
    SELECT g.usergroupid, NULL::int, g.usergroupname FROM usergroup g
    WHERE g.isdeleted = 0 AND namematch(g.usergroupname, p_lastname) AND coalesce(trim(p_firstname), '') = ''
    UNION ALL
    SELECT NULL::int, u.userid, u.lastname || ', ' || u.firstname FROM users u
    WHERE u.isdeleted = 0 AND namematch(u.lastname, p_lastname) AND namematch(u.firstname, p_firstname)) l (ug, u, n)
  WHERE CASE lower(coalesce(p_querytype, ''))
    WHEN 'assigned' THEN EXISTS (SELECT 1 FROM reportusergroupaccess a WHERE a.reportid = p_reportid
      AND a.usergroupid IS NOT DISTINCT FROM l.ug AND a.userid IS NOT DISTINCT FROM l.u)
    WHEN 'unassigned' THEN NOT EXISTS (SELECT 1 FROM reportusergroupaccess a WHERE a.reportid = p_reportid
      AND a.usergroupid IS NOT DISTINCT FROM l.ug AND a.userid IS NOT DISTINCT FROM l.u)
    ELSE true END
$$ LANGUAGE sql;

CREATE FUNCTION reportgetuserandusergrouplist(p_reportid int DEFAULT NULL,
  p_lastname text DEFAULT NULL, p_firstname text DEFAULT NULL, p_startrowindex int DEFAULT 0, p_rowsperpage int DEFAULT 0,
  p_orderbydirection text DEFAULT 'ASC', p_querytype text DEFAULT NULL, p_tmp_uug jsonb DEFAULT NULL)
RETURNS TABLE ("UserGroupID" int, "UserID" int, "Name" text) AS $$
  SELECT * FROM reportuugfor(p_reportid, p_lastname, p_firstname, p_querytype) l
  ORDER BY CASE WHEN isdesc(p_orderbydirection) THEN l.name END DESC, CASE WHEN NOT isdesc(p_orderbydirection) THEN l.name END
  OFFSET coalesce(p_startrowindex, 0) LIMIT pagelimit(p_rowsperpage)
$$ LANGUAGE sql;

CREATE FUNCTION reportgetuserandusergrouplistcount(p_reportid int, p_querytype text) RETURNS TABLE ("TotalItems" int) AS $$
  SELECT count(*)::int FROM reportuugfor(p_reportid, NULL, NULL, p_querytype)
$$ LANGUAGE sql;

CREATE FUNCTION reportassignuugaccess(p_reportid int, p_tmp_uuglist jsonb, OUT return_value int) AS $$
  INSERT INTO reportusergroupaccess (reportid, usergroupid, userid)
    SELECT p_reportid, (r ->> 0)::int, (r ->> 1)::int FROM jsonb_array_elements(coalesce(p_tmp_uuglist, '[]')) r
    WHERE NOT EXISTS (SELECT 1 FROM reportusergroupaccess a WHERE a.reportid = p_reportid
      AND a.usergroupid IS NOT DISTINCT FROM (r ->> 0)::int AND a.userid IS NOT DISTINCT FROM (r ->> 1)::int);
  SELECT 0
$$ LANGUAGE sql;

CREATE FUNCTION reportunassignuugaccess(p_reportid int, p_tmp_uuglist jsonb, OUT return_value int) AS $$
  DELETE FROM reportusergroupaccess a USING jsonb_array_elements(coalesce(p_tmp_uuglist, '[]')) r
  WHERE a.reportid = p_reportid AND a.usergroupid IS NOT DISTINCT FROM (r ->> 0)::int AND a.userid IS NOT DISTINCT FROM (r ->> 1)::int;
  SELECT 0
$$ LANGUAGE sql;

-- The accesses to files (filesxentitiesaccess) that match the criteria, with the file, its entity and
-- who accessed it; p_tmp_accesstype is TMP_AccessType (AccessType, of Enums.AccessType), empty for all.
CREATE FUNCTION reportgetfileaccessreportdata(p_orderbycolumn text, p_originalfilename text, p_lastname text, p_firstname text,
  p_entityname1 text, p_issystemadmin int, p_tmp_entitylist jsonb, p_orderbydirection text DEFAULT 'ASC',
  p_startaccessdate timestamp DEFAULT NULL, p_endaccessdate timestamp DEFAULT NULL, p_tmp_accesstype jsonb DEFAULT NULL)
RETURNS TABLE ("FileAccessID" int, "FileAccessDate" timestamp, "OriginalFileName" text, "EntityName" text, "LastName" text,
  "FirstName" text, "AccessType" text) AS $$
  SELECT id, ad, fn, en, ln, frn, at FROM (
    SELECT a.fileaccessid, a.fileaccessdate, f.originalfilename, trim(e.entityname1 || ' ' || e.entityname2), u.lastname, u.firstname,
      CASE a.accesstype WHEN 1 THEN 'Download' WHEN 2 THEN 'Delete' WHEN 3 THEN 'System Delete' ELSE a.accesstype::text END
    FROM filesxentitiesaccess a JOIN filesxentities x ON x.filesxentitiesid = a.filesxentitiesid JOIN files f ON f.fileid = x.fileid
      JOIN entity e ON e.entityid = x.entityid JOIN users u ON u.userid = a.userid
    WHERE (p_issystemadmin = 1 OR x.entityid IN (SELECT tvpids(p_tmp_entitylist)))
      AND namematch(f.originalfilename, p_originalfilename) AND namematch(u.lastname, p_lastname) AND namematch(u.firstname, p_firstname)
      AND namematch(e.entityname1, p_entityname1)
      AND (p_startaccessdate IS NULL OR a.fileaccessdate >= p_startaccessdate)
      AND (p_endaccessdate IS NULL OR a.fileaccessdate < p_endaccessdate::date + 1)
      AND (coalesce(jsonb_array_length(p_tmp_accesstype), 0) = 0 OR a.accesstype IN (SELECT tvpids(p_tmp_accesstype)))
  ) l (id, ad, fn, en, ln, frn, at),
    reportkey(p_orderbycolumn, ARRAY['OriginalFileName', fn, 'EntityName', en, 'LastName', ln, 'FirstName', frn, 'AccessType', at], ad) k
  ORDER BY CASE WHEN isdesc(p_orderbydirection) THEN k END DESC, CASE WHEN NOT isdesc(p_orderbydirection) THEN k END, ad, id
$$ LANGUAGE sql;

-- The texts of the report pages (reports, managereport, report1 to report3).
INSERT INTO labels (labelname, labeltext) VALUES
  ('ReportNotFound', 'No rows match these criteria: no report was made.'),
  ('ReportSent', 'The report has been sent to your e-mail address.'),
  ('ReportNoEmail', 'You have no e-mail address to send the report to: ask your system administrator for one.'),
  ('ReportsTitle', 'Reports'),
  ('ReportsDesc', 'The reports you may run. Choose one to set its criteria.'),
  ('ReportsNotFound', 'There are no reports that you may run.'),
  ('ReportsSearchNotFound', 'No report''s name that you may run starts with "{0}".'),
  ('ReportsSearchButton', 'Search'),
  ('ReportsNameInvalid', 'Search by letters, digits, spaces and the characters . , '' & ( ) / -.'),
  ('ReportsPrevious', '< Previous'),
  ('ReportsNext', 'Next >'),
  ('ReportsColumnName', 'Report'),
  ('ReportsColumnDescription', 'Description'),
  ('ReportsManage', 'Who may run it'),
  ('ManageReportAssignedMasterPageTitle', 'Who May Run {0}'),
  ('ManageReportUnassignedMasterPageTitle', 'Let Others Run {0}'),
  ('ManageReportAssignedFound', 'The users and user groups who may run {0}. Check those to take it from.'),
  ('ManageReportAssignedSearchFound', 'The users and user groups found who may run {0}.'),
  ('ManageReportAssignedSearchNotFound', 'No user or user group of that name may run {0}.'),
  ('ManageReportAssignedNotFound', 'No user or user group may run {0} yet.'),
  ('ManageReportUnassignedFound', 'The users and user groups who may not run {0}. Check those to let run it.'),
  ('ManageReportUnassignedSearchFound', 'The users and user groups found who may not run {0}.'),
  ('ManageReportUnassignedSearchNotFound', 'No user or user group of that name is left to let run {0}.'),
  ('ManageReportUnassignedNotFound', 'Every user and user group may run {0} already.'),
  ('ManageReportAssignedListTitle', 'May run the report'),
  ('ManageReportUnassignedListTitle', 'May not run the report'),
  ('ManageReportCheckBoxAddHeader', 'Add'),
  ('ManageReportCheckBoxRemoveHeader', 'Remove'),
  ('ManageReportAddNewButton', 'Add Users or Groups'),
  ('ManageReportAssignButton', 'Let Run'),
  ('ManageReportUnassignButton', 'Take Away'),
  ('ManageReportCancelButton', 'Cancel'),
  ('ManageReportSearchButton', 'Search'),
  ('ManageReportSuccessAssign', 'The checked users and user groups may now run {0}.'),
  ('ManageReportSuccessUnassign', 'The checked users and user groups may no longer run {0}.'),
  ('ManageReportNoneChecked', 'Check at least one user or user group.'),
  ('ManageReportNameInvalid', 'Search by letters, digits, spaces and the characters . & '' ( ) -.'),
  ('ManageReportPrevious', '< Previous'),
  ('ManageReportNext', 'Next >'),
  ('Report1Title', 'File Upload Report'),
  ('Report1Desc', 'Choose the uploads to report, their order and the format of the report.'),
  ('Report2Title', 'File Access Report'),
  ('Report2Desc', 'Choose the accesses to files to report, their order and the format of the report.'),
  ('Report3Title', 'Sign-in Report'),
  ('Report3Desc', 'Choose the sign-ins to report, their order and the format of the report.');
