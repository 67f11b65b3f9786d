-- The local store, ActKey.db in the program's folder. Every column is text.
-- CACINF: one row per product and its activation. CAST is an SQL keyword, so it stands in brackets.
CREATE TABLE CACINF (
    COPID TEXT PRIMARY KEY,
    CWNAME TEXT,
    CPATH TEXT,
    CSK2 TEXT DEFAULT '',
    CNOD TEXT DEFAULT '0',
    CVSK TEXT DEFAULT '0',
    CTAST TEXT DEFAULT '0',
    [CAST] TEXT DEFAULT '0'
);

CREATE TABLE SWS (
    COPID TEXT PRIMARY KEY,
    CSK2 TEXT DEFAULT '',
    [CAST] TEXT DEFAULT '0'
);
