/*
 * Groups numbered constants for pages, on-screen messages, uploads, access records and object
 * kinds as enums nested in one class. Every enum starts at 1, so a stored 0 matches no named
 * member of any of them.
 */
namespace DravaNo
{
    /// <summary>
    /// A plain class used only as a container, so members are written as Enums.AccessType.Download
    /// and so on.
    /// </summary>
    public class Enums
    {
        #region enumaration types
        public enum EmailAddressType
        {
            SystemUser = 1,
            Other = 2,
        }
        /// <summary>
        /// Has seven values. Unlike the three larger message enums, it has no unassigned or success
        /// entries, and its AssignedSearchFound is 7, placed after the layout entries.
        /// </summary>
        public enum ILType
        {
            AssignedFound = 1,
            AssignedSearchNotFound = 2,
            AssignedNotFound = 3,
            AddNewButton = 4,
            ColumnHeaderText1 = 5,
            AssignedPageAndMasterTitle = 6,
            AssignedSearchFound = 7
        }
        /// <summary>
        /// CTMType, MGMType and STGType carry the same twenty names with the same numbers, so
        /// casting a value from one to another lands on the member of the same name.
        /// </summary>
        public enum CTMType
        {
            AssignedFound = 1,
            AssignedSearchNotFound = 2,
            AssignedNotFound = 3,
            UnassignedFound = 4,
            UnassignedSearchNotFound = 5,
            UnassignedNotFound = 6,
            AddNewButton = 7,
            CheckBoxAddHeader = 8,
            CheckBoxRemoveHeader = 9,
            AssignedMasterPageTitle = 10,
            UnassignedMasterPageTitle = 11,
            SuccessUnassign = 12,
            SuccessAssign = 13,
            SuccessAssignMasterPageTitle = 14,
            SuccessUnassignMasterPageTitle = 15,
            SuccessTitle = 16,
            AssignedListTitle = 17,
            UnassignedListTitle = 18,
            AssignedSearchFound = 19,
            UnassignedSearchFound = 20
        }
        public enum MGMType
        {
            AssignedFound = 1,
            AssignedSearchNotFound = 2,
            AssignedNotFound = 3,
            UnassignedFound = 4,
            UnassignedSearchNotFound = 5,
            UnassignedNotFound = 6,
            AddNewButton = 7,
            CheckBoxAddHeader = 8,
            CheckBoxRemoveHeader = 9,
            AssignedMasterPageTitle = 10,
            UnassignedMasterPageTitle = 11,
            SuccessUnassign = 12,
            SuccessAssign = 13,
            SuccessAssignMasterPageTitle = 14,
            SuccessUnassignMasterPageTitle = 15,
            SuccessTitle = 16,
            AssignedListTitle = 17,
            UnassignedListTitle = 18,
            AssignedSearchFound = 19,
            UnassignedSearchFound = 20
        }
        public enum STGType
        {
            AssignedFound = 1,
            AssignedSearchNotFound = 2,
            AssignedNotFound = 3,
            UnassignedFound = 4,
            UnassignedSearchNotFound = 5,
            UnassignedNotFound = 6,
            AddNewButton = 7,
            CheckBoxAddHeader = 8,
            CheckBoxRemoveHeader = 9,
            AssignedMasterPageTitle = 10,
            UnassignedMasterPageTitle = 11,
            SuccessUnassign = 12,
            SuccessAssign = 13,
            SuccessAssignMasterPageTitle = 14,
            SuccessUnassignMasterPageTitle = 15,
            SuccessTitle = 16,
            AssignedListTitle = 17,
            UnassignedListTitle = 18,
            AssignedSearchFound = 19,
            UnassignedSearchFound = 20
        }

        /// <summary>
        /// Page kinds with their own numbering, which does not line up with ObjectType.
        /// </summary>
        public enum ILPageType
        {
            Entities = 1,
            EntityGroups = 2,
            Users = 3,
            UserGroups = 4
        }
        public enum CTMPageType
        {
            AssignUsersToEnts = 1,
            AssignUsersToReports = 2,
        }
        public enum MGMPageType
        {
            EntityGroups = 1,
            UserGroups = 2,
            Reports = 3
        }
        public enum STGPageType
        {
            AssignUserToUG = 1,
            AssignEntToEG = 2
        }
        /// <summary>
        /// FileAccessNTS stores the access type as a plain int, so a value from here must be cast
        /// to int when it is set there.
        /// </summary>
        public enum AccessType
        {
            Download = 1,
            Delete = 2,
            SystemDelete =3
        }
        public enum EncryptionVersion
        {
            ManagedAES = 1,
            AES = 2
        }
        public enum UploadType
        {
            Upload = 1,
            Copy = 2
        }
        /// <summary>
        /// Seven steps numbered in the order they are listed, from FirstUploadCall at 1 to
        /// AddMessageComplete at 7. The order exists only in the numbers; nothing here enforces it.
        /// </summary>
        public enum UploadStatus
        {
            FirstUploadCall = 1,
            UploadComplete = 2,
            UploadCancelled = 3,
            AssignFileSelect = 4,
            AssignFileComplete = 5,
            AddMessageSelect = 6,
            AddMessageComplete = 7
        }
        /// <summary>
        /// The numbers differ from ILPageType. Entity is 3 here, but ILPageType.Entities is 1, and
        /// User is 1 here while ILPageType.Users is 3, so casting between the two changes the
        /// meaning.
        /// </summary>
        public enum ObjectType
        {
            User = 1,
            EntityGroup = 2,
            Entity = 3,
            UserGroup = 4
        }
        #endregion
    }
}
