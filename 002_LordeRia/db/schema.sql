-- The program's database for PostgreSQL, reached through the SQL Server stand-in (stubs/SqlServer):
-- the tables behind what the data classes read and write, and one function for each stored
-- procedure that DravaNo (Entity, Customer, FileAccessNTS) and LordeRia.EntityGroup call.
-- The stand-in calls the function of the procedure's name (lower case) with each parameter @Name
-- as p_name; a column p_name of the result goes back as the output parameter @Name, a column
-- return_value as the return status, and the other columns as the result set.
-- A table-valued parameter arrives as a JSON array of rows, each an array of its column values:
--   TMP_EntityList (EntityID, EntityName, Description), TMP_EntityGroup (EntityGroupID,
--   EntityGroupName), TMP_UEA (EmailAddressID, EmailAddress), TMP_UUG and TMP_UUGList
--   (UserGroupID, UserID, Name).
-- QueryType 'Assigned' lists what is linked, 'Unassigned' what is not, anything else all.

CREATE TABLE entity (
  entityid serial PRIMARY KEY,
  entityname1 text NOT NULL,
  entityname2 text NOT NULL DEFAULT '',
  externalid text NOT NULL DEFAULT '',
  description text NOT NULL DEFAULT '',
  isdeleted int NOT NULL DEFAULT 0,
  dateentered timestamp NOT NULL DEFAULT localtimestamp,
  datelastmodified timestamp NOT NULL DEFAULT localtimestamp,
  expirationdays int NOT NULL DEFAULT 0,
  encryptfiles int NOT NULL DEFAULT 0,
  maxfilesize numeric(18, 2) NOT NULL DEFAULT 0,
  maxrequestsize numeric(18, 2) NOT NULL DEFAULT 0,
  encryptionkeysize int NOT NULL DEFAULT 0);

CREATE TABLE entitygroup (
  entitygroupid serial PRIMARY KEY,
  entitygroupname text NOT NULL,
  description text,
  isdeleted int NOT NULL DEFAULT 0,
  dateentered timestamp NOT NULL DEFAULT localtimestamp,
  datelastmodified timestamp NOT NULL DEFAULT localtimestamp);

CREATE TABLE emailaddress (
  emailaddressid serial PRIMARY KEY,
  emailaddress text NOT NULL UNIQUE);

CREATE TABLE users (
  userid serial PRIMARY KEY,
  lastname text NOT NULL,
  firstname text NOT NULL DEFAULT '',
  middlename text NOT NULL DEFAULT '',
  institutionalidentifier text NOT NULL DEFAULT '');

CREATE TABLE usergroup (
  usergroupid serial PRIMARY KEY,
  usergroupname text NOT NULL);

CREATE TABLE entityemail (
  entityid int NOT NULL REFERENCES entity,
  emailaddressid int NOT NULL REFERENCES emailaddress,
  PRIMARY KEY (entityid, emailaddressid));

CREATE TABLE entityentitygroup (
  entitygroupid int NOT NULL REFERENCES entitygroup,
  entityid int NOT NULL REFERENCES entity,
  PRIMARY KEY (entitygroupid, entityid));

CREATE TABLE entitygroupemail (
  entitygroupid int NOT NULL REFERENCES entitygroup,
  emailaddressid int NOT NULL REFERENCES emailaddress,
  PRIMARY KEY (entitygroupid, emailaddressid));

-- Access of a user or user group to an entity, or to an entity through an entity group.
CREATE TABLE entityusergroupaccess (
  entityusergroupaccessid serial PRIMARY KEY,
  entitygroupid int REFERENCES entitygroup,
  entityid int NOT NULL REFERENCES entity,
  usergroupid int REFERENCES usergroup,
  userid int REFERENCES users,
  bitftppostaccess boolean NOT NULL DEFAULT true,
  bitftpgetaccess boolean NOT NULL DEFAULT true,
  bithttppostaccess boolean NOT NULL DEFAULT true);

CREATE TABLE organization (
  organizationid serial PRIMARY KEY,
  companyname text);

CREATE TABLE individual (
  individualid serial PRIMARY KEY,
  organizationid int REFERENCES organization,
  firstname text, lastname text, address1 text, address2 text, city text, state text,
  postalcode text, businessemail text, businessphone text);

CREATE TABLE customclient (
  customerid serial PRIMARY KEY,
  organizationid int NOT NULL REFERENCES organization,
  individualid int NOT NULL REFERENCES individual,
  entityid int, addedby int, categoryid int,
  customclientselectfield1 int, customclientselectfield2 int, customclientselectfield3 int,
  customclientselectfield4 int, customclientselectfield5 int, customclientselectfield6 int,
  customclientfield5 text,
  dateentered timestamp NOT NULL DEFAULT localtimestamp);

CREATE TABLE customclientinteraction (
  interactionid serial PRIMARY KEY,
  organizationid int, individualid int, addedby int,
  summary text, note text,
  dateentered timestamp NOT NULL DEFAULT localtimestamp);

CREATE TABLE filesxentitiesaccess (
  fileaccessid serial PRIMARY KEY,
  fileaccessdate timestamp NOT NULL,
  filesxentitiesid int NOT NULL,
  userid int NOT NULL,
  accesstype int NOT NULL);

-- Paging and order shared by the paged lists: rows from p_start (0-based), p_rows of them (0: all).
CREATE FUNCTION pagelimit(p_rows int) RETURNS bigint AS $$ SELECT nullif(p_rows, 0)::bigint $$ LANGUAGE sql IMMUTABLE;
CREATE FUNCTION isdesc(p_direction text) RETURNS boolean AS $$ SELECT upper(coalesce(p_direction, '')) = 'DESC' $$ LANGUAGE sql IMMUTABLE;
-- A name filter: empty, null or the single-space marker match everything, else a prefix.
CREATE FUNCTION namematch(p_value text, p_filter text) RETURNS boolean AS
$$ SELECT coalesce(trim(p_filter), '') = '' OR p_value ILIKE trim(p_filter) || '%' $$ LANGUAGE sql IMMUTABLE;
CREATE FUNCTION tvpids(p_rows jsonb) RETURNS SETOF int AS
$$ SELECT (r ->> 0)::int FROM jsonb_array_elements(coalesce(p_rows, '[]')) r WHERE r ->> 0 IS NOT NULL $$ LANGUAGE sql IMMUTABLE;

------------------------------------------------------------------------------------------------
-- DravaNo.Entity

CREATE FUNCTION entitygetdata(p_entityid int, p_returnvalue int DEFAULT NULL)
RETURNS TABLE ("EntityID" int, "EntityName1" text, "EntityName2" text, "ExternalID" text, "Description" text,
  "IsDeleted" int, "DateEntered" timestamp, "DateLastModified" timestamp, "ExpirationDays" int, "EncryptFiles" int,
  "MaxFileSize" numeric, "MaxRequestSize" numeric, "EncryptionKeySize" int) AS $$
  SELECT entityid, entityname1, entityname2, externalid, description, isdeleted, dateentered, datelastmodified,
    expirationdays, encryptfiles, maxfilesize, maxrequestsize, encryptionkeysize
  FROM entity WHERE entityid = p_entityid
$$ LANGUAGE sql;

-- A second live entity of the same two names is refused: return 1 and no EntityID.
CREATE FUNCTION entityadd(INOUT p_entityid int, p_entityname1 text, p_entityname2 text, p_externalid text, p_description text,
  p_expirationdays int, p_encryptfiles int, p_maxfilesize numeric, p_maxrequestsize numeric, p_encryptionkeysize int,
  OUT return_value int) AS $$
BEGIN
  IF EXISTS (SELECT 1 FROM entity WHERE isdeleted = 0 AND lower(entityname1) = lower(p_entityname1)
             AND lower(entityname2) = lower(coalesce(p_entityname2, ''))) THEN
    p_entityid := NULL; return_value := 1; RETURN;
  END IF;
  INSERT INTO entity (entityname1, entityname2, externalid, description, expirationdays, encryptfiles, maxfilesize,
    maxrequestsize, encryptionkeysize)
  VALUES (p_entityname1, coalesce(p_entityname2, ''), coalesce(p_externalid, ''), coalesce(p_description, ''),
    coalesce(p_expirationdays, 0), coalesce(p_encryptfiles, 0), coalesce(p_maxfilesize, 0), coalesce(p_maxrequestsize, 0),
    coalesce(p_encryptionkeysize, 0))
  RETURNING entityid INTO p_entityid;
  return_value := 0;
END $$ LANGUAGE plpgsql;

-- 0 when the entity was updated, 1 when there is no such entity.
CREATE FUNCTION entityupdate(p_entityid int, p_entityname1 text, p_entityname2 text, p_externalid text, p_description text,
  p_expirationdays int, p_encryptfiles int, p_maxfilesize numeric, p_maxrequestsize numeric, p_encryptionkeysize int,
  OUT return_value int) AS $$
BEGIN
  UPDATE entity SET entityname1 = p_entityname1, entityname2 = coalesce(p_entityname2, ''), externalid = coalesce(p_externalid, ''),
    description = coalesce(p_description, ''), expirationdays = p_expirationdays, encryptfiles = p_encryptfiles,
    maxfilesize = p_maxfilesize, maxrequestsize = p_maxrequestsize, encryptionkeysize = p_encryptionkeysize,
    datelastmodified = localtimestamp
  WHERE entityid = p_entityid;
  return_value := CASE WHEN FOUND THEN 0 ELSE 1 END;
END $$ LANGUAGE plpgsql;

-- Flags the entity deleted: 0, or 1 when there is no live entity of that id.
CREATE FUNCTION entitydelete(p_entityid int, OUT return_value int) AS $$
BEGIN
  UPDATE entity SET isdeleted = 1, datelastmodified = localtimestamp WHERE entityid = p_entityid AND isdeleted = 0;
  return_value := CASE WHEN FOUND THEN 0 ELSE 1 END;
END $$ LANGUAGE plpgsql;

CREATE FUNCTION entitygetlist(p_returnvalue int DEFAULT NULL, p_startrowindex int DEFAULT 0, p_rowsperpage int DEFAULT 0,
  p_orderbydirection text DEFAULT 'ASC', p_usebothfields int DEFAULT 0, p_tmp_entitylist jsonb DEFAULT NULL)
RETURNS TABLE ("EntityID" int, "EntityName" text, "Description" text) AS $$
  SELECT entityid, n, description
  FROM (SELECT e.*, CASE WHEN p_usebothfields = 1 THEN trim(entityname1 || ' ' || entityname2) ELSE entityname1 END n
        FROM entity e WHERE isdeleted = 0) e
  ORDER BY CASE WHEN isdesc(p_orderbydirection) THEN n END DESC, CASE WHEN NOT isdesc(p_orderbydirection) THEN n END, entityid
  OFFSET coalesce(p_startrowindex, 0) LIMIT pagelimit(p_rowsperpage)
$$ LANGUAGE sql;

CREATE FUNCTION entitygetlistcount() RETURNS TABLE ("TotalItems" int) AS $$
  SELECT count(*)::int FROM entity WHERE isdeleted = 0
$$ LANGUAGE sql;

-- Entity groups linked to the entity ('Assigned'), not linked ('Unassigned'), or all.
CREATE FUNCTION entitygroupsfor(p_entityid int, p_querytype text)
RETURNS SETOF entitygroup AS $$
  SELECT g.* FROM entitygroup g
  WHERE g.isdeleted = 0 AND CASE lower(coalesce(p_querytype, ''))
    WHEN 'assigned' THEN EXISTS (SELECT 1 FROM entityentitygroup x WHERE x.entitygroupid = g.entitygroupid AND x.entityid = p_entityid)
    WHEN 'unassigned' THEN NOT EXISTS (SELECT 1 FROM entityentitygroup x WHERE x.entitygroupid = g.entitygroupid AND x.entityid = p_entityid)
    ELSE true END
$$ LANGUAGE sql;

CREATE FUNCTION entitygetentitygrouplist(p_returnvalue int DEFAULT NULL, p_entityid int DEFAULT NULL, p_startrowindex int DEFAULT 0,
  p_rowsperpage int DEFAULT 0, p_orderbydirection text DEFAULT 'ASC', p_entitygroupname text DEFAULT NULL,
  p_querytype text DEFAULT NULL, p_tmp_entitygroup jsonb DEFAULT NULL)
RETURNS TABLE ("EntityGroupID" int, "EntityGroupName" text) AS $$
  SELECT entitygroupid, entitygroupname FROM entitygroupsfor(p_entityid, p_querytype)
  WHERE namematch(entitygroupname, p_entitygroupname)
  ORDER BY CASE WHEN isdesc(p_orderbydirection) THEN entitygroupname END DESC,
    CASE WHEN NOT isdesc(p_orderbydirection) THEN entitygroupname END, entitygroupid
  OFFSET coalesce(p_startrowindex, 0) LIMIT pagelimit(p_rowsperpage)
$$ LANGUAGE sql;

CREATE FUNCTION entitygetentitygrouplistcount(p_entityid int, p_querytype text) RETURNS TABLE ("TotalItems" int) AS $$
  SELECT count(*)::int FROM entitygroupsfor(p_entityid, p_querytype)
$$ LANGUAGE sql;

CREATE FUNCTION emailaddressesfor(p_entityid int, p_querytype text)
RETURNS SETOF emailaddress AS $$
  SELECT a.* FROM emailaddress a
  WHERE CASE lower(coalesce(p_querytype, ''))
    WHEN 'assigned' THEN EXISTS (SELECT 1 FROM entityemail x WHERE x.emailaddressid = a.emailaddressid AND x.entityid = p_entityid)
    WHEN 'unassigned' THEN NOT EXISTS (SELECT 1 FROM entityemail x WHERE x.emailaddressid = a.emailaddressid AND x.entityid = p_entityid)
    ELSE true END
$$ LANGUAGE sql;

CREATE FUNCTION entitygetemailaddresses(p_returnvalue int DEFAULT NULL, p_entityid int DEFAULT NULL, p_startrowindex int DEFAULT 0,
  p_rowsperpage int DEFAULT 0, p_orderbydirection text DEFAULT 'ASC', p_emailaddress text DEFAULT NULL,
  p_querytype text DEFAULT NULL, p_tmp_uea jsonb DEFAULT NULL)
RETURNS TABLE ("EmailAddressID" int, "EmailAddress" text) AS $$
  SELECT emailaddressid, emailaddress FROM emailaddressesfor(p_entityid, p_querytype)
  WHERE namematch(emailaddress, p_emailaddress)
  ORDER BY CASE WHEN isdesc(p_orderbydirection) THEN emailaddress END DESC,
    CASE WHEN NOT isdesc(p_orderbydirection) THEN emailaddress END
  OFFSET coalesce(p_startrowindex, 0) LIMIT pagelimit(p_rowsperpage)
$$ LANGUAGE sql;

CREATE FUNCTION entitygetemailaddressescount(p_entityid int, p_querytype text) RETURNS TABLE ("TotalItems" int) AS $$
  SELECT count(*)::int FROM emailaddressesfor(p_entityid, p_querytype)
$$ LANGUAGE sql;

CREATE FUNCTION entityassignusers(p_entityid int, p_tmp_uea jsonb, OUT return_value int) AS $$
  INSERT INTO entityemail (entityid, emailaddressid) SELECT p_entityid, id FROM tvpids(p_tmp_uea) id ON CONFLICT DO NOTHING;
  SELECT 0
$$ LANGUAGE sql;

CREATE FUNCTION entityaddassignusers(p_entityid int, p_emailaddress text, OUT return_value int) AS $$
  INSERT INTO emailaddress (emailaddress) VALUES (p_emailaddress) ON CONFLICT DO NOTHING;
  INSERT INTO entityemail (entityid, emailaddressid)
    SELECT p_entityid, emailaddressid FROM emailaddress WHERE emailaddress = p_emailaddress ON CONFLICT DO NOTHING;
  SELECT 0
$$ LANGUAGE sql;

CREATE FUNCTION entityunassignusers(p_entityid int, p_tmp_uea jsonb, OUT return_value int) AS $$
  DELETE FROM entityemail WHERE entityid = p_entityid AND emailaddressid IN (SELECT tvpids(p_tmp_uea));
  SELECT 0
$$ LANGUAGE sql;

CREATE FUNCTION entitygetuploaddata(p_returnvalue int DEFAULT NULL, p_tmp_entitylist jsonb DEFAULT NULL)
RETURNS TABLE ("EntityID" int, "ExpirationDays" int, "EncryptFiles" int, "MaxFileSize" numeric, "MaxRequestSize" numeric,
  "EncryptionKeySize" int) AS $$
  SELECT entityid, expirationdays, encryptfiles, maxfilesize, maxrequestsize, encryptionkeysize
  FROM entity WHERE entityid IN (SELECT tvpids(p_tmp_entitylist)) ORDER BY entityid
$$ LANGUAGE sql;

CREATE FUNCTION entityassignentitygroups(p_entityid int, p_tmp_entitygroup jsonb, OUT return_value int) AS $$
  INSERT INTO entityentitygroup (entitygroupid, entityid) SELECT id, p_entityid FROM tvpids(p_tmp_entitygroup) id ON CONFLICT DO NOTHING;
  SELECT 0
$$ LANGUAGE sql;

CREATE FUNCTION entityunassignentitygroups(p_entityid int, p_tmp_entitygroup jsonb, OUT return_value int) AS $$
  DELETE FROM entityentitygroup WHERE entityid = p_entityid AND entitygroupid IN (SELECT tvpids(p_tmp_entitygroup));
  SELECT 0
$$ LANGUAGE sql;

CREATE FUNCTION entityassignuugaccess(p_entityid int, p_tmp_uuglist jsonb, OUT return_value int) AS $$
  INSERT INTO entityusergroupaccess (entityid, usergroupid, userid)
    SELECT p_entityid, (r ->> 0)::int, (r ->> 1)::int FROM jsonb_array_elements(coalesce(p_tmp_uuglist, '[]')) r
    WHERE NOT EXISTS (SELECT 1 FROM entityusergroupaccess a WHERE a.entityid = p_entityid AND a.entitygroupid IS NULL
      AND a.usergroupid IS NOT DISTINCT FROM (r ->> 0)::int AND a.userid IS NOT DISTINCT FROM (r ->> 1)::int);
  SELECT 0
$$ LANGUAGE sql;

CREATE FUNCTION entityunassignuugaccess(p_entityid int, p_tmp_uuglist jsonb, OUT return_value int) AS $$
  DELETE FROM entityusergroupaccess a USING jsonb_array_elements(coalesce(p_tmp_uuglist, '[]')) r
  WHERE a.entityid = p_entityid AND a.entitygroupid IS NULL
    AND a.usergroupid IS NOT DISTINCT FROM (r ->> 0)::int AND a.userid IS NOT DISTINCT FROM (r ->> 1)::int;
  SELECT 0
$$ LANGUAGE sql;

-- Users and user groups in one list; 'Assigned' are those given access to the entity itself (access
-- through an entity group is the group's, changed on its page).
CREATE FUNCTION uugfor(p_entityid int, p_lastname text, p_firstname text, p_querytype text)
RETURNS TABLE (usergroupid int, userid int, name text) AS $$
  SELECT * FROM (
    SELECT g.usergroupid, NULL::int, g.usergroupname FROM usergroup g
    WHERE namematch(g.usergroupname, p_lastname) AND coalesce(trim(p_firstname), '') = ''
    UNION ALL
    SELECT NULL::int, u.userid, u.lastname || ', ' || u.firstname FROM users u
    WHERE namematch(u.lastname, p_lastname) AND namematch(u.firstname, p_firstname)) l (ug, u, n)
  WHERE CASE lower(coalesce(p_querytype, ''))
    WHEN 'assigned' THEN EXISTS (SELECT 1 FROM entityusergroupaccess a WHERE a.entityid = p_entityid AND a.entitygroupid IS NULL
      AND a.usergroupid IS NOT DISTINCT FROM l.ug AND a.userid IS NOT DISTINCT FROM l.u)
    WHEN 'unassigned' THEN NOT EXISTS (SELECT 1 FROM entityusergroupaccess a WHERE a.entityid = p_entityid AND a.entitygroupid IS NULL
      AND a.usergroupid IS NOT DISTINCT FROM l.ug AND a.userid IS NOT DISTINCT FROM l.u)
    ELSE true END
$$ LANGUAGE sql;

CREATE FUNCTION entitygetuserandusergrouplist(p_returnvalue int DEFAULT NULL, p_entityid int DEFAULT NULL,
  p_lastname text DEFAULT NULL, p_firstname text DEFAULT NULL, p_startrowindex int DEFAULT 0, p_rowsperpage int DEFAULT 0,
  p_orderbydirection text DEFAULT 'ASC', p_querytype text DEFAULT NULL, p_tmp_uug jsonb DEFAULT NULL)
RETURNS TABLE ("UserGroupID" int, "UserID" int, "Name" text) AS $$
  SELECT * FROM uugfor(p_entityid, p_lastname, p_firstname, p_querytype) l
  ORDER BY CASE WHEN isdesc(p_orderbydirection) THEN l.name END DESC, CASE WHEN NOT isdesc(p_orderbydirection) THEN l.name END
  OFFSET coalesce(p_startrowindex, 0) LIMIT pagelimit(p_rowsperpage)
$$ LANGUAGE sql;

CREATE FUNCTION entitygetuserandusergrouplistcount(p_entityid int, p_querytype text) RETURNS TABLE ("TotalItems" int) AS $$
  SELECT count(*)::int FROM uugfor(p_entityid, NULL, NULL, p_querytype)
$$ LANGUAGE sql;

------------------------------------------------------------------------------------------------
-- DravaNo.Customer and DravaNo.FileAccessNTS

-- A new organization and individual are made where their ids are 0 or null. Every parameter
-- comes back, a null as '' or 0, since the caller reads each one back.
CREATE FUNCTION customclientadd(INOUT p_customerid int, INOUT p_organizationid int, INOUT p_individualid int,
  INOUT p_entityid int, INOUT p_addedby int, INOUT p_categoryid int, INOUT p_firstname text, INOUT p_lastname text,
  INOUT p_address1 text, INOUT p_address2 text, INOUT p_city text, INOUT p_state text, INOUT p_postalcode text,
  INOUT p_businessemail text, INOUT p_businessphone text, INOUT p_companyname text,
  INOUT p_customclientselectfield1 int, INOUT p_customclientselectfield2 int, INOUT p_customclientselectfield3 int,
  INOUT p_customclientselectfield4 int, INOUT p_customclientselectfield5 int, INOUT p_customclientselectfield6 int,
  INOUT p_customclientfield5 text, OUT return_value int) AS $$
BEGIN
  SELECT coalesce(p_entityid, 0), coalesce(p_addedby, 0), coalesce(p_categoryid, 0), coalesce(p_firstname, ''),
    coalesce(p_lastname, ''), coalesce(p_address1, ''), coalesce(p_address2, ''), coalesce(p_city, ''), coalesce(p_state, ''),
    coalesce(p_postalcode, ''), coalesce(p_businessemail, ''), coalesce(p_businessphone, ''), coalesce(p_companyname, ''),
    coalesce(p_customclientselectfield1, 0), coalesce(p_customclientselectfield2, 0), coalesce(p_customclientselectfield3, 0),
    coalesce(p_customclientselectfield4, 0), coalesce(p_customclientselectfield5, 0), coalesce(p_customclientselectfield6, 0),
    coalesce(p_customclientfield5, '')
  INTO p_entityid, p_addedby, p_categoryid, p_firstname, p_lastname, p_address1, p_address2, p_city, p_state, p_postalcode,
    p_businessemail, p_businessphone, p_companyname, p_customclientselectfield1, p_customclientselectfield2,
    p_customclientselectfield3, p_customclientselectfield4, p_customclientselectfield5, p_customclientselectfield6,
    p_customclientfield5;
  IF coalesce(p_organizationid, 0) = 0 THEN
    INSERT INTO organization (companyname) VALUES (p_companyname) RETURNING organizationid INTO p_organizationid;
  END IF;
  IF coalesce(p_individualid, 0) = 0 THEN
    INSERT INTO individual (organizationid, firstname, lastname, address1, address2, city, state, postalcode, businessemail, businessphone)
    VALUES (p_organizationid, p_firstname, p_lastname, p_address1, p_address2, p_city, p_state, p_postalcode, p_businessemail, p_businessphone)
    RETURNING individualid INTO p_individualid;
  END IF;
  INSERT INTO customclient (organizationid, individualid, entityid, addedby, categoryid, customclientselectfield1,
    customclientselectfield2, customclientselectfield3, customclientselectfield4, customclientselectfield5,
    customclientselectfield6, customclientfield5)
  VALUES (p_organizationid, p_individualid, p_entityid, p_addedby, p_categoryid, p_customclientselectfield1,
    p_customclientselectfield2, p_customclientselectfield3, p_customclientselectfield4, p_customclientselectfield5,
    p_customclientselectfield6, p_customclientfield5)
  RETURNING customerid INTO p_customerid;
  return_value := 0;
END $$ LANGUAGE plpgsql;

CREATE FUNCTION customclientinteractionadd(INOUT p_organizationid int, INOUT p_individualid int, INOUT p_addedby int,
  INOUT p_summary text, INOUT p_note text, OUT return_value int) AS $$
  INSERT INTO customclientinteraction (organizationid, individualid, addedby, summary, note)
  VALUES (p_organizationid, p_individualid, p_addedby, p_summary, p_note);
  SELECT coalesce(p_organizationid, 0), coalesce(p_individualid, 0), coalesce(p_addedby, 0), coalesce(p_summary, ''),
    coalesce(p_note, ''), 0
$$ LANGUAGE sql;

-- 0 when no e-mail address or customer's business e-mail is the address, otherwise 1.
CREATE FUNCTION userisemailaddressunique(INOUT p_emailaddress text, OUT return_value int) AS $$
  SELECT coalesce(p_emailaddress, ''), CASE WHEN EXISTS (SELECT 1 FROM emailaddress WHERE lower(emailaddress) = lower(p_emailaddress))
    OR EXISTS (SELECT 1 FROM individual WHERE lower(businessemail) = lower(p_emailaddress)) THEN 1 ELSE 0 END
$$ LANGUAGE sql;

-- The access is logged at the date given, or now when none is given.
CREATE FUNCTION filesxentitiesaccessadd(INOUT p_fileaccessid int, INOUT p_fileaccessdate timestamp, INOUT p_filesxentitiesid int,
  INOUT p_userid int, INOUT p_accesstype int, OUT return_value int) AS $$
  INSERT INTO filesxentitiesaccess (fileaccessdate, filesxentitiesid, userid, accesstype)
  VALUES (coalesce(p_fileaccessdate, localtimestamp), p_filesxentitiesid, p_userid, p_accesstype)
  RETURNING fileaccessid, fileaccessdate, filesxentitiesid, userid, accesstype, 0
$$ LANGUAGE sql;

------------------------------------------------------------------------------------------------
-- LordeRia.EntityGroup (NULL for @intIsDeleted, which the code sends without a value, means 0)

-- One group by id, or with id 0 all groups, with their count.
CREATE FUNCTION usp_getentitygroups(p_intentitygroupid int, p_intisdeleted int DEFAULT NULL, p_strsortcolumn text DEFAULT NULL)
RETURNS TABLE ("intEntityGroupID" int, "strEntityGroupName" text, "strDescription" text, "isDeleted" int,
  "dateEntered" timestamp, "dateLastModified" timestamp, "intEntityGroupCount" int) AS $$
  SELECT entitygroupid, entitygroupname, description, isdeleted, dateentered, datelastmodified, (count(*) OVER ())::int
  FROM entitygroup
  WHERE isdeleted = coalesce(p_intisdeleted, 0) AND (coalesce(p_intentitygroupid, 0) = 0 OR entitygroupid = p_intentitygroupid)
  ORDER BY entitygroupname, entitygroupid
$$ LANGUAGE sql;

-- 0 when added, 1 when a live group of that name is there already.
CREATE FUNCTION usp_addentitygroup(p_strentitygroupname text, p_strdescription text, OUT return_value int) AS $$
BEGIN
  IF EXISTS (SELECT 1 FROM usp_getentitygroupbyentitygroupname(p_strentitygroupname)) THEN
    return_value := 1; RETURN;
  END IF;
  INSERT INTO entitygroup (entitygroupname, description) VALUES (p_strentitygroupname, p_strdescription);
  return_value := 0;
END $$ LANGUAGE plpgsql;

CREATE FUNCTION usp_updateentitygroup(p_intentitygroupid int, p_strentitygroupname text, p_strdescription text,
  OUT return_value int) AS $$
BEGIN
  UPDATE entitygroup SET entitygroupname = p_strentitygroupname, description = p_strdescription, datelastmodified = localtimestamp
  WHERE entitygroupid = p_intentitygroupid AND isdeleted = 0;
  return_value := CASE WHEN FOUND THEN 0 ELSE 1 END;
END $$ LANGUAGE plpgsql;

CREATE FUNCTION usp_getentitygroupbyentitygroupname(p_strentitygroupname text)
RETURNS TABLE ("intEntityGroupID" int, "strEntityGroupName" text) AS $$
  SELECT entitygroupid, entitygroupname FROM entitygroup
  WHERE isdeleted = 0 AND lower(entitygroupname) = lower(p_strentitygroupname)
$$ LANGUAGE sql;

-- The rows that keep the group from being deleted: its live entities and their access rows.
CREATE FUNCTION usp_candeleteentitygroup(p_intentitygroupid int) RETURNS TABLE ("intEntityID" int) AS $$
  SELECT entityid FROM entityentitygroup JOIN entity USING (entityid) WHERE entitygroupid = p_intentitygroupid AND isdeleted = 0
  UNION ALL SELECT entityid FROM entityusergroupaccess JOIN entity USING (entityid) WHERE entitygroupid = p_intentitygroupid AND isdeleted = 0
$$ LANGUAGE sql;

CREATE FUNCTION usp_deleteentitygroup(p_intentitygroupid int, OUT return_value int) AS $$
BEGIN
  UPDATE entitygroup SET isdeleted = 1, datelastmodified = localtimestamp WHERE entitygroupid = p_intentitygroupid AND isdeleted = 0;
  return_value := CASE WHEN FOUND THEN 0 ELSE 1 END;
END $$ LANGUAGE plpgsql;

CREATE FUNCTION usp_getentitygrouplist(p_intisdeleted int DEFAULT NULL)
RETURNS TABLE ("intEntityGroupID" int, "strEntityGroupName" text) AS $$
  SELECT entitygroupid, entitygroupname FROM entitygroup WHERE isdeleted = coalesce(p_intisdeleted, 0) ORDER BY entitygroupname
$$ LANGUAGE sql;

-- Entities in the group ('Assigned'), not in it ('Unassigned'), or all, by name.
CREATE FUNCTION usp_getentitybyentityname(p_intentitygroupid int, p_strentityname1 text, p_strentityname2 text,
  p_strquerytype text, p_intisdeleted int DEFAULT NULL)
RETURNS TABLE ("intEntityID" int, "strEntityName" text, "intEntityCount" int) AS $$
  SELECT entityid, trim(entityname1 || ' ' || entityname2), (count(*) OVER ())::int FROM entity e
  WHERE isdeleted = coalesce(p_intisdeleted, 0) AND namematch(entityname1, p_strentityname1) AND namematch(entityname2, p_strentityname2)
    AND CASE lower(coalesce(p_strquerytype, ''))
      WHEN 'assigned' THEN EXISTS (SELECT 1 FROM entityentitygroup x WHERE x.entityid = e.entityid AND x.entitygroupid = p_intentitygroupid)
      WHEN 'unassigned' THEN NOT EXISTS (SELECT 1 FROM entityentitygroup x WHERE x.entityid = e.entityid AND x.entitygroupid = p_intentitygroupid)
      ELSE true END
  ORDER BY 2, 1
$$ LANGUAGE sql;

CREATE FUNCTION usp_getemailbyemailaddress(p_intentitygroupid int, p_txtemailaddress text, p_strquerytype text)
RETURNS TABLE ("intEmailAddressID" int, "strEmailAddress" text, "intEmailAddressCount" int) AS $$
  SELECT emailaddressid, emailaddress, (count(*) OVER ())::int FROM emailaddress a
  WHERE namematch(emailaddress, p_txtemailaddress)
    AND CASE lower(coalesce(p_strquerytype, ''))
      WHEN 'assigned' THEN EXISTS (SELECT 1 FROM entitygroupemail x WHERE x.emailaddressid = a.emailaddressid AND x.entitygroupid = p_intentitygroupid)
      WHEN 'unassigned' THEN NOT EXISTS (SELECT 1 FROM entitygroupemail x WHERE x.emailaddressid = a.emailaddressid AND x.entitygroupid = p_intentitygroupid)
      ELSE true END
  ORDER BY 2
$$ LANGUAGE sql;

CREATE FUNCTION usp_addentitygroupemailx(p_intentitygroupid int, p_intemailaddressid int, p_intisdeleted int DEFAULT NULL,
  OUT return_value int) AS $$
  INSERT INTO entitygroupemail VALUES (p_intentitygroupid, p_intemailaddressid) ON CONFLICT DO NOTHING;
  SELECT 0
$$ LANGUAGE sql;

-- Adds the address when it is new and links it to the group: 0.
CREATE FUNCTION usp_addemailx(p_intentitygroupid int, p_txtemailaddress text, OUT return_value int) AS $$
  INSERT INTO emailaddress (emailaddress) VALUES (p_txtemailaddress) ON CONFLICT DO NOTHING;
  INSERT INTO entitygroupemail SELECT p_intentitygroupid, emailaddressid FROM emailaddress WHERE emailaddress = p_txtemailaddress
    ON CONFLICT DO NOTHING;
  SELECT 0
$$ LANGUAGE sql;

CREATE FUNCTION usp_deleteentitygroupemailx(p_intentitygroupid int, p_intemailaddressid int, p_intisdeleted int DEFAULT NULL,
  OUT return_value int) AS $$
  DELETE FROM entitygroupemail WHERE entitygroupid = p_intentitygroupid AND emailaddressid = p_intemailaddressid;
  SELECT 0
$$ LANGUAGE sql;

CREATE FUNCTION usp_addentitygroupentity(p_intentitygroupid int, p_intentityid int, p_intisdeleted int DEFAULT NULL,
  OUT return_value int) AS $$
  INSERT INTO entityentitygroup VALUES (p_intentitygroupid, p_intentityid) ON CONFLICT DO NOTHING;
  SELECT 0
$$ LANGUAGE sql;

CREATE FUNCTION usp_deleteentitygroupentityx(p_intentitygroupid int, p_intentityid int, p_intisdeleted int DEFAULT NULL,
  OUT return_value int) AS $$
  DELETE FROM entityentitygroup WHERE entitygroupid = p_intentitygroupid AND entityid = p_intentityid;
  SELECT 0
$$ LANGUAGE sql;

-- Access rows of the group for the entity; a null user group or user matches any.
CREATE FUNCTION usp_getentityusergroupaccessbyentitygroup(p_intentitygroupid int, p_intusergroupid int, p_intuserid int,
  p_intentityid int)
RETURNS TABLE ("intEntityUserGroupAccessID" int, "intEntityGroupID" int, "intUserGroupID" int, "intUserID" int, "intEntityID" int) AS $$
  SELECT entityusergroupaccessid, entitygroupid, usergroupid, userid, entityid FROM entityusergroupaccess
  WHERE entitygroupid = p_intentitygroupid AND entityid = p_intentityid
    AND (p_intusergroupid IS NULL OR usergroupid = p_intusergroupid) AND (p_intuserid IS NULL OR userid = p_intuserid)
$$ LANGUAGE sql;

CREATE FUNCTION usp_deleteentityusergroupaccess(p_intentityusergroupaccessid int, p_intisdeleted int DEFAULT NULL,
  OUT return_value int) AS $$
  DELETE FROM entityusergroupaccess WHERE entityusergroupaccessid = p_intentityusergroupaccessid;
  SELECT 0
$$ LANGUAGE sql;

CREATE FUNCTION usp_addentityusergroupaccessgridview(p_intentitygroupid int, p_intusergroupid int, p_intuserid int,
  p_intentityid int, p_bitftppostaccess boolean, p_bitftpgetaccess boolean, p_bithttppostaccess boolean, OUT return_value int) AS $$
  INSERT INTO entityusergroupaccess (entitygroupid, usergroupid, userid, entityid, bitftppostaccess, bitftpgetaccess, bithttppostaccess)
  VALUES (p_intentitygroupid, p_intusergroupid, p_intuserid, p_intentityid, p_bitftppostaccess, p_bitftpgetaccess, p_bithttppostaccess);
  SELECT 0
$$ LANGUAGE sql;

-- Users and user groups with access through the group ('Assigned'), without it ('Unassigned'), or all.
CREATE FUNCTION usp_getuserandusergrouplistbyuserlastnamefirstname(p_intentitygroupid int, p_strlastname text,
  p_strfirstname text, p_strquerytype text, p_intstartrowindex int DEFAULT NULL, p_strsortcolumn text DEFAULT NULL)
RETURNS TABLE ("intUserGroupID" int, "strUserGroupName" text, "intUserID" int, "strUserLastName" text, "strUserFirstName" text,
  "strUserMiddleName" text, "strInstitutionalIdentifier" text, "intUserAndUserGroupCount" int) AS $$
  SELECT l.*, (count(*) OVER ())::int FROM (
    SELECT g.usergroupid, g.usergroupname, NULL::int, NULL, NULL, NULL, NULL FROM usergroup g
    WHERE namematch(g.usergroupname, p_strlastname) AND coalesce(trim(p_strfirstname), '') = ''
    UNION ALL
    SELECT NULL, NULL, u.userid, u.lastname, u.firstname, u.middlename, u.institutionalidentifier FROM users u
    WHERE namematch(u.lastname, p_strlastname) AND namematch(u.firstname, p_strfirstname)) l (ug, ugn, u, ln, fn, mn, ii)
  WHERE CASE lower(coalesce(p_strquerytype, ''))
    WHEN 'assigned' THEN EXISTS (SELECT 1 FROM entityusergroupaccess a WHERE a.entitygroupid = p_intentitygroupid
      AND a.usergroupid IS NOT DISTINCT FROM l.ug AND a.userid IS NOT DISTINCT FROM l.u)
    WHEN 'unassigned' THEN NOT EXISTS (SELECT 1 FROM entityusergroupaccess a WHERE a.entitygroupid = p_intentitygroupid
      AND a.usergroupid IS NOT DISTINCT FROM l.ug AND a.userid IS NOT DISTINCT FROM l.u)
    ELSE true END
  ORDER BY coalesce(l.ln, l.ugn), l.fn
$$ LANGUAGE sql;

------------------------------------------------------------------------------------------------
-- Files: download.aspx, Report.GetFileUploadReportData and GetAllowedEntities, DravaNo.FileAccessNTS.
-- A file lies under its savedfilename in the folder that web.config's FilesFolder names (App_Data);
-- each link of it to an entity is a filesxentities row, whose id the accesses are logged against.

CREATE TABLE files (
  fileid serial PRIMARY KEY,
  originalfilename text NOT NULL,
  savedfilename text NOT NULL,
  filesize bigint NOT NULL,
  description text NOT NULL DEFAULT '',
  uploaddate timestamp NOT NULL DEFAULT localtimestamp,
  userid int NOT NULL REFERENCES users);

-- uploadtype (Enums.UploadType): 1 when the file was uploaded to the entity, 2 when copied to it.
CREATE TABLE filesxentities (
  filesxentitiesid serial PRIMARY KEY,
  fileid int NOT NULL REFERENCES files,
  entityid int NOT NULL REFERENCES entity,
  uploadtype int NOT NULL DEFAULT 1,
  isdeleted int NOT NULL DEFAULT 0);

-- The live entities whose files the user reaches: access rows for the user or a group of the user,
-- given for the entity or through an entity group that still holds it; with p_upload = 1 only those
-- the user may upload to; a system administrator reaches every one. In plpgsql, whose body is not
-- checked before users.sql (usergroupuser) is loaded.
CREATE FUNCTION userentities(p_userid int, p_upload int) RETURNS SETOF int AS $$
BEGIN
  IF EXISTS (SELECT 1 FROM users WHERE userid = p_userid AND issystemadmin = 1) THEN
    RETURN QUERY SELECT entityid FROM entity WHERE isdeleted = 0; RETURN;
  END IF;
  RETURN QUERY SELECT DISTINCT a.entityid FROM entityusergroupaccess a JOIN entity e ON e.entityid = a.entityid AND e.isdeleted = 0
  WHERE (a.userid = p_userid OR a.usergroupid IN (SELECT g.usergroupid FROM usergroupuser g WHERE g.userid = p_userid))
    AND (a.entitygroupid IS NULL OR EXISTS (SELECT 1 FROM entityentitygroup x WHERE x.entitygroupid = a.entitygroupid AND x.entityid = a.entityid))
    AND (coalesce(p_upload, 0) = 0 OR a.bithttppostaccess);
END $$ LANGUAGE plpgsql STABLE;

CREATE FUNCTION reportgetallowedentities(p_userid int, p_upload int)
RETURNS TABLE ("EntityID" int, "EntityName" text, "Description" text) AS $$
  SELECT entityid, trim(entityname1 || ' ' || entityname2), description FROM entity
  WHERE entityid IN (SELECT userentities(p_userid, p_upload)) ORDER BY 2, 1
$$ LANGUAGE sql;

-- The live links of files to entities that match the criteria (Report.GetFileUploadReportData);
-- p_tmp_uploadtype is TMP_UploadType (UploadType), empty for all. One text key sorts by any column.
CREATE FUNCTION reportgetfileuploadreportdata(p_orderbycolumn text, p_originalfilename text, p_lastname text, p_firstname text,
  p_entityname1 text, p_issystemadmin int, p_description text, p_tmp_entitylist jsonb, p_orderbydirection text DEFAULT 'ASC',
  p_startuploaddate timestamp DEFAULT NULL, p_enduploaddate timestamp DEFAULT NULL, p_startfilesize bigint DEFAULT 0,
  p_endfilesize bigint DEFAULT NULL, p_tmp_uploadtype jsonb DEFAULT NULL)
RETURNS TABLE ("FilesXEntitiesID" int, "FileID" int, "OriginalFileName" text, "SavedFileName" text, "FileSize" bigint,
  "Description" text, "UploadDate" timestamp, "UploadType" int, "EntityID" int, "EntityName" text, "LastName" text, "FirstName" text) AS $$
  SELECT r.id, r.fileid, r.originalfilename, r.savedfilename, r.filesize, r.description, r.uploaddate, r.uploadtype, r.entityid, r.en, r.lastname, r.firstname
  FROM (SELECT x.filesxentitiesid id, f.*, x.uploadtype, e.entityid, trim(e.entityname1 || ' ' || e.entityname2) en, u.lastname, u.firstname,
      CASE lower(p_orderbycolumn) WHEN 'filesize' THEN lpad(f.filesize::text, 20, '0') WHEN 'uploaddate' THEN f.uploaddate::text
        WHEN 'description' THEN lower(f.description) WHEN 'entityname' THEN lower(e.entityname1 || ' ' || e.entityname2)
        WHEN 'lastname' THEN lower(u.lastname || ' ' || u.firstname) WHEN 'firstname' THEN lower(u.firstname)
        WHEN 'uploadtype' THEN x.uploadtype::text ELSE lower(f.originalfilename) END k
    FROM filesxentities x JOIN files f ON f.fileid = x.fileid JOIN entity e ON e.entityid = x.entityid JOIN users u ON u.userid = f.userid
    WHERE x.isdeleted = 0 AND (p_issystemadmin = 1 OR x.entityid IN (SELECT tvpids(p_tmp_entitylist)))
      AND namematch(f.originalfilename, p_originalfilename) AND namematch(u.lastname, p_lastname) AND namematch(u.firstname, p_firstname)
      AND namematch(e.entityname1, p_entityname1) AND namematch(f.description, p_description)
      AND (p_startuploaddate IS NULL OR f.uploaddate >= p_startuploaddate)
      AND (p_enduploaddate IS NULL OR f.uploaddate::date <= p_enduploaddate::date)
      AND f.filesize >= coalesce(p_startfilesize, 0) AND (p_endfilesize IS NULL OR f.filesize <= p_endfilesize)
      AND (coalesce(jsonb_array_length(p_tmp_uploadtype), 0) = 0 OR x.uploadtype IN (SELECT tvpids(p_tmp_uploadtype)))) r
  ORDER BY CASE WHEN isdesc(p_orderbydirection) THEN r.k END DESC, CASE WHEN NOT isdesc(p_orderbydirection) THEN r.k END, r.id
$$ LANGUAGE sql;

-- download.aspx: the file of the link copied to the entity as a link of the upload type given, unless
-- the file is there already; the link deleted (flagged).
CREATE FUNCTION filesxentitiesassign(p_filesxentitiesid int, p_entityid int, p_uploadtype int, OUT return_value int) AS $$
  INSERT INTO filesxentities (fileid, entityid, uploadtype)
    SELECT fileid, p_entityid, p_uploadtype FROM filesxentities x WHERE filesxentitiesid = p_filesxentitiesid
      AND NOT EXISTS (SELECT 1 FROM filesxentities y WHERE y.fileid = x.fileid AND y.entityid = p_entityid AND y.isdeleted = 0);
  SELECT 0
$$ LANGUAGE sql;

CREATE FUNCTION filesxentitiesdelete(p_filesxentitiesid int, OUT return_value int) AS $$
  UPDATE filesxentities SET isdeleted = 1 WHERE filesxentitiesid = p_filesxentitiesid;
  SELECT 0
$$ LANGUAGE sql;
