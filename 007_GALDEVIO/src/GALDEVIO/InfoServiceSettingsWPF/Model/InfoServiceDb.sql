-- Schema of the two tables of the machine database that Model/InfoServiceDBAccessor.cs reads and writes
-- (the accessor never creates them). Boolean columns are declared BOOLEAN: the accessor reads them with
-- (bool)reader[...], which System.Data.SQLite answers with a bool only for BOOLEAN/BIT-declared columns.
CREATE TABLE info_service_settings (
    id                                   INTEGER PRIMARY KEY AUTOINCREMENT,
    info_service_use_service             BOOLEAN NOT NULL DEFAULT 0,
    info_service_name                    TEXT    NOT NULL DEFAULT '',
    info_service_mode                    INTEGER NOT NULL DEFAULT 0,
    info_service_host                    TEXT    NOT NULL DEFAULT '',
    info_service_port                    INTEGER NOT NULL DEFAULT 25,
    info_service_domain                  TEXT    NOT NULL DEFAULT '',
    info_service_user                    TEXT    NOT NULL DEFAULT '',
    info_service_password                TEXT    NOT NULL DEFAULT '',
    info_service_smtp_communication_type INTEGER NOT NULL DEFAULT 0,
    info_service_use_impersonation       BOOLEAN NOT NULL DEFAULT 0,
    info_service_use_sms_localhost       BOOLEAN NOT NULL DEFAULT 0,
    info_service_use_sms_default_user    BOOLEAN NOT NULL DEFAULT 0
);

CREATE TABLE user (
    user_id                     INTEGER PRIMARY KEY,
    user_name                   TEXT    NOT NULL DEFAULT '',
    info_service_server_id      INTEGER NOT NULL DEFAULT -1,
    info_service_sendto         TEXT    NOT NULL DEFAULT '',
    info_service_errors_to_send INTEGER NOT NULL DEFAULT 0,
    info_service_active         BOOLEAN NOT NULL DEFAULT 0
);
