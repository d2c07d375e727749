// nv_core stand-in: a plain, std-only replacement for the app's native core `nv_core` AND the
// service behind it. It keeps all data itself (in memory, or in the store file given to
// `Core::with_store`) and exports the UniFFI-style C ABI the C# bindings in src/Native call.
// It is not the real core and talks to no server.
//
// Adding a module: declare it below; use `export!` for each exported function, `persist!` /
// `persist_enum!` for records and enums (store file and wire format alike), add persisted data as
// fields of `store::Service` (and to its persist! line) and per-core state as fields of `store::Core`.

#[macro_use]
pub mod ffi;
#[macro_use]
pub mod store;
pub mod account;
pub mod callbacks;
pub mod checksums;
pub mod workspace;
pub mod tree;
pub mod sync;
pub mod search;
pub mod inbox;
pub mod settings;
pub mod admin;
pub mod people;
pub mod recur;
pub mod sharing;
pub mod tasks;
pub mod json;
pub mod pages;
pub mod livepage;
pub mod editor;
pub mod table;
pub mod ink;
pub mod comments;
pub mod templates;
pub mod locks;
