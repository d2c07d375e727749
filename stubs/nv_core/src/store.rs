// The service's shared state, its persistence, and the Core object that reaches it.

use crate::account::{Account, Session};
use crate::callbacks::TokenListenerRef;
use crate::ffi::{arg_str, obj_out, CoreError, Reader, RustBuffer, Writer};
use std::collections::BTreeMap;
use std::path::PathBuf;
use std::sync::atomic::{AtomicU64, Ordering};
use std::sync::{Arc, Mutex, MutexGuard};
use std::time::{SystemTime, UNIX_EPOCH};

// ---- Persist: the store file format, which is also the FFI wire format ----

/// Saves into / loads from the big-endian format (String = i32 length + UTF-8, Option = 0 | 1 value,
/// Vec and BTreeMap = i32 count then items, bool = one byte). FFI records use it too.
pub trait Persist: Sized {
    fn save(&self, w: &mut Writer);
    fn load(r: &mut Reader) -> Self;
    /// Loads over an existing value (persist! structs keep fields the data does not reach).
    fn load_into(&mut self, r: &mut Reader) {
        *self = Self::load(r);
    }
}

macro_rules! persist_num {
    ($($t:ident),*) => { $( impl Persist for $t {
        fn save(&self, w: &mut Writer) { w.$t(*self); }
        fn load(r: &mut Reader) -> Self { r.$t() }
    } )* };
}
persist_num!(u8, i8, u16, i16, u32, i32, u64, i64, f32, f64, bool);

impl Persist for String {
    fn save(&self, w: &mut Writer) {
        w.str(self);
    }
    fn load(r: &mut Reader) -> Self {
        r.string()
    }
}

impl<T: Persist> Persist for Option<T> {
    fn save(&self, w: &mut Writer) {
        match self {
            None => w.u8(0),
            Some(v) => w.u8(1).put(v),
        };
    }
    fn load(r: &mut Reader) -> Self {
        (r.u8() != 0).then(|| T::load(r))
    }
}

impl<T: Persist> Persist for Vec<T> {
    fn save(&self, w: &mut Writer) {
        w.i32(self.len() as i32);
        self.iter().for_each(|v| v.save(w));
    }
    fn load(r: &mut Reader) -> Self {
        (0..r.i32().max(0)).map(|_| T::load(r)).collect()
    }
}

impl<K: Persist + Ord, V: Persist> Persist for BTreeMap<K, V> {
    fn save(&self, w: &mut Writer) {
        w.i32(self.len() as i32);
        self.iter().for_each(|(k, v)| {
            w.put(k).put(v);
        });
    }
    fn load(r: &mut Reader) -> Self {
        (0..r.i32().max(0)).map(|_| (K::load(r), V::load(r))).collect()
    }
}

macro_rules! persist_tuple {
    ($($T:ident $i:tt),*) => {
        impl<$($T: Persist),*> Persist for ($($T,)*) {
            fn save(&self, w: &mut Writer) { $( self.$i.save(w); )* }
            fn load(r: &mut Reader) -> Self { ($($T::load(r),)*) }
        }
    };
}
persist_tuple!(A 0, B 1);
persist_tuple!(A 0, B 1, C 2);
persist_tuple!(A 0, B 1, C 2, D 3);

/// `persist!(Name { a, b, c })`: saves/loads the listed fields in order (a record on the wire).
/// Needs `Default`. Fields missing at the end of the data keep their value, so appending a field
/// keeps older store files readable.
#[macro_export]
macro_rules! persist {
    ($T:ident { $($f:ident),* $(,)? }) => {
        impl $crate::store::Persist for $T {
            fn save(&self, w: &mut $crate::ffi::Writer) { $( $crate::store::Persist::save(&self.$f, w); )* }
            fn load(r: &mut $crate::ffi::Reader) -> Self {
                let mut s = Self::default();
                $crate::store::Persist::load_into(&mut s, r);
                s
            }
            fn load_into(&mut self, r: &mut $crate::ffi::Reader) {
                $( if !r.at_end() { self.$f = $crate::store::Persist::load(r); } )*
            }
        }
    };
}

/// `persist_enum!(pub enum Name { A, B, C })`: defines a fieldless enum that crosses as an i32 tag
/// numbered from 1 (the first variant is the Default).
#[macro_export]
macro_rules! persist_enum {
    ($vis:vis enum $T:ident { $($v:ident),+ $(,)? }) => {
        #[derive(Debug, Clone, Copy, PartialEq, Eq, PartialOrd, Ord, Hash)]
        $vis enum $T { $($v),+ }
        impl $T { pub const ALL: &'static [$T] = &[$($T::$v),+]; }
        impl Default for $T { fn default() -> Self { Self::ALL[0] } }
        impl $crate::store::Persist for $T {
            fn save(&self, w: &mut $crate::ffi::Writer) { w.i32(*self as i32 + 1); }
            fn load(r: &mut $crate::ffi::Reader) -> Self {
                let t = r.i32();
                *Self::ALL.get((t - 1) as usize).unwrap_or_else(|| panic!("bad {} tag {t}", stringify!($T)))
            }
        }
    };
}

// ---- the service ----

/// Everything the service keeps. A module adding data adds a field here AND lists it in the
/// persist! line below (append at the end so older store files still load). Runtime-only state
/// shared by the cores of one service (not saved) goes below the marked line, left out of persist!.
#[derive(Default)]
pub struct Service {
    pub accounts: Vec<Account>,
    /// refresh token -> account id
    pub tokens: BTreeMap<String, String>,
    pub next_id: u64,
    // <- later modules: persisted fields here (workspaces/tree, pages, ink, tasks, people, ...)
    pub notes: crate::workspace::Notes,
    pub inbox: crate::inbox::Inbox,
    pub settings: crate::settings::Settings,
    pub tasks: crate::tasks::TaskStore,
    pub people: crate::people::People,
    pub sharing: crate::sharing::Sharing,
    /// Page content by page id (pages.rs).
    pub pages: BTreeMap<String, crate::pages::PageData>,
    /// Comments, templates, files and locked notes (pages.rs).
    pub page_extras: crate::pages::Extras,

    // ---- runtime only ----
    /// Last error writing or reading the store file.
    pub store_error: Option<String>,
    file_stamp: Option<(SystemTime, u64)>,
    saved_hash: u64,
}
persist!(Service { accounts, tokens, next_id, notes, inbox, settings, tasks, people, sharing, pages, page_extras });

const MAGIC: &[u8] = b"NVCORE-STANDIN-1\n";

impl Service {
    /// A unique id: `<prefix>_<ms since epoch, hex><counter, hex>`.
    pub fn new_id(&mut self, prefix: &str) -> String {
        self.next_id += 1;
        format!("{prefix}_{:x}{:04x}", now_ms(), self.next_id)
    }

    pub fn account(&self, id: &str) -> Option<&Account> {
        self.accounts.iter().find(|a| a.user.id == id)
    }
    pub fn account_mut(&mut self, id: &str) -> Option<&mut Account> {
        self.accounts.iter_mut().find(|a| a.user.id == id)
    }

    fn encode(&self) -> Vec<u8> {
        let mut w = Writer(MAGIC.to_vec());
        w.put(self);
        w.0
    }

    /// Loads the file if it changed since this service last read or wrote it (another process).
    fn refresh(&mut self, path: &PathBuf) -> Result<(), String> {
        let Some(stamp) = file_stamp(path) else { return Ok(()) };
        if self.file_stamp == Some(stamp) {
            return Ok(());
        }
        let data = std::fs::read(path).map_err(|e| format!("cannot read {}: {e}", path.display()))?;
        if !data.starts_with(MAGIC) {
            return Err(format!("{} is not an nv_core store", path.display()));
        }
        let mut r = Reader::new(data[MAGIC.len()..].to_vec());
        std::panic::catch_unwind(std::panic::AssertUnwindSafe(|| self.load_into(&mut r)))
            .map_err(|_| format!("{} is damaged", path.display()))?;
        self.file_stamp = Some(stamp);
        self.saved_hash = fnv(&data);
        Ok(())
    }

    /// Writes the file (through a temporary file and a rename) when the data changed.
    fn save_to(&mut self, path: &PathBuf) {
        let data = self.encode();
        let hash = fnv(&data);
        if hash == self.saved_hash && path.exists() {
            return;
        }
        let tmp = PathBuf::from(format!("{}.{}.tmp", path.display(), std::process::id()));
        let res = std::fs::write(&tmp, &data).and_then(|_| std::fs::rename(&tmp, path));
        match res {
            Ok(()) => {
                self.saved_hash = hash;
                self.file_stamp = file_stamp(path);
                self.store_error = None;
            }
            Err(e) => self.store_error = Some(format!("cannot write {}: {e}", path.display())),
        }
    }
}

fn file_stamp(path: &PathBuf) -> Option<(SystemTime, u64)> {
    let m = std::fs::metadata(path).ok()?;
    Some((m.modified().ok()?, m.len()))
}

/// FNV-1a 64 (stable across builds, unlike DefaultHasher).
pub fn fnv(data: &[u8]) -> u64 {
    data.iter().fold(0xcbf29ce484222325, |h, b| (h ^ *b as u64).wrapping_mul(0x100000001b3))
}

/// CRC-32 (the zip format's).
fn crc32(data: &[u8]) -> u32 {
    !data.iter().fold(!0u32, |c, b| (0..8).fold(c ^ *b as u32, |c, _| if c & 1 == 1 { (c >> 1) ^ 0xEDB8_8320 } else { c >> 1 }))
}

/// A zip archive of `files` (name, bytes), stored uncompressed.
pub fn zip(files: &[(String, Vec<u8>)]) -> Vec<u8> {
    fn put(v: &mut Vec<u8>, fields: &[(u32, usize)]) {
        fields.iter().for_each(|(n, size)| v.extend(&n.to_le_bytes()[..*size]));
    }
    let (mut out, mut dir) = (Vec::new(), Vec::new());
    for (name, data) in files {
        let len = data.len() as u32;
        // version 2.0, UTF-8 name, stored, 1980-01-01 00:00, crc, sizes, name length, no extra field
        let common = [(20, 2), (0x800, 2), (0, 2), (0, 2), (0x21, 2), (crc32(data), 4), (len, 4), (len, 4), (name.len() as u32, 2), (0, 2)];
        put(&mut dir, &[(0x0201_4b50, 4), (20, 2)]);
        put(&mut dir, &common);
        // no comment, disk 0, no attributes, where its local header starts
        put(&mut dir, &[(0, 2), (0, 2), (0, 2), (0, 4), (out.len() as u32, 4)]);
        dir.extend(name.as_bytes());
        put(&mut out, &[(0x0403_4b50, 4)]);
        put(&mut out, &common);
        out.extend(name.as_bytes());
        out.extend(data);
    }
    let (at, n) = (out.len() as u32, files.len() as u32);
    out.extend(&dir);
    put(&mut out, &[(0x0605_4b50, 4), (0, 2), (0, 2), (n, 2), (n, 2), (dir.len() as u32, 4), (at, 4), (0, 2)]);
    out
}

/// 64 unpredictable bits (std's per-process random hasher keys, a counter and the clock).
pub fn random_u64() -> u64 {
    use std::hash::{BuildHasher, Hasher};
    static N: AtomicU64 = AtomicU64::new(0);
    let mut h = std::collections::hash_map::RandomState::new().build_hasher();
    h.write_u64(N.fetch_add(1, Ordering::Relaxed));
    h.write_u128(SystemTime::now().duration_since(UNIX_EPOCH).unwrap_or_default().as_nanos());
    h.finish()
}

/// A random UUID (version 4 layout), for ids that must look like the service's.
pub fn uuid() -> String {
    let (a, b) = (random_u64(), random_u64());
    let b = (b & 0x3fff_ffff_ffff_ffff) | 0x8000_0000_0000_0000;
    format!(
        "{:08x}-{:04x}-4{:03x}-{:04x}-{:012x}",
        a >> 32,
        (a >> 16) & 0xffff,
        a & 0xfff,
        b >> 48,
        b & 0xffff_ffff_ffff
    )
}

// ---- time ----

pub fn now_ms() -> i64 {
    SystemTime::now().duration_since(UNIX_EPOCH).map(|d| d.as_millis() as i64).unwrap_or(0)
}

/// The current time as ISO-8601 UTC, e.g. `2024-05-01T09:30:00.123Z`.
pub fn now() -> String {
    iso(now_ms())
}

/// Days since 1970-01-01 -> (year, month, day) (proleptic Gregorian).
pub fn civil(days: i64) -> (i64, u32, u32) {
    let z = days + 719468;
    let era = z.div_euclid(146097);
    let doe = z.rem_euclid(146097);
    let yoe = (doe - doe / 1460 + doe / 36524 - doe / 146096) / 365;
    let doy = doe - (365 * yoe + yoe / 4 - yoe / 100);
    let mp = (5 * doy + 2) / 153;
    let d = (doy - (153 * mp + 2) / 5 + 1) as u32;
    let m = if mp < 10 { mp + 3 } else { mp - 9 } as u32;
    (yoe + era * 400 + (m <= 2) as i64, m, d)
}

/// (year, month, day) -> days since 1970-01-01.
pub fn days_from_civil(y: i64, m: u32, d: u32) -> i64 {
    let y = y - (m <= 2) as i64;
    let era = y.div_euclid(400);
    let yoe = y.rem_euclid(400);
    let mp = (m as i64 + 9) % 12;
    let doy = (153 * mp + 2) / 5 + d as i64 - 1;
    era * 146097 + yoe * 365 + yoe / 4 - yoe / 100 + doy - 719468
}

/// Milliseconds since the epoch -> `YYYY-MM-DDTHH:MM:SS.mmmZ`.
pub fn iso(ms: i64) -> String {
    let (days, rem) = (ms.div_euclid(86_400_000), ms.rem_euclid(86_400_000));
    let (y, mo, d) = civil(days);
    let s = rem / 1000;
    format!("{y:04}-{mo:02}-{d:02}T{:02}:{:02}:{:02}.{:03}Z", s / 3600, s / 60 % 60, s % 60, rem % 1000)
}

/// Parses `YYYY-MM-DD[THH:MM[:SS[.fff]]][Z|±HH:MM]` into milliseconds since the epoch (UTC).
pub fn parse_iso(s: &str) -> Option<i64> {
    let s = s.trim();
    let num = |a: usize, b: usize| s.get(a..b).filter(|t| t.bytes().all(|c| c.is_ascii_digit())).and_then(|t| t.parse::<i64>().ok());
    let (y, mo, d) = (num(0, 4)?, num(5, 7)?, num(8, 10)?);
    if s.get(4..5) != Some("-") || s.get(7..8) != Some("-") || !(1..=12).contains(&mo) || !(1..=31).contains(&d) {
        return None;
    }
    let mut ms = days_from_civil(y, mo as u32, d as u32) * 86_400_000;
    let mut rest = &s[10..];
    if let Some(t) = rest.strip_prefix(['T', ' ']) {
        let n = |a: usize| t.get(a..a + 2).and_then(|x| x.parse::<i64>().ok());
        ms += n(0)? * 3_600_000 + n(3)? * 60_000;
        rest = &t[5..];
        if let Some(sec) = rest.strip_prefix(':') {
            ms += sec.get(0..2)?.parse::<i64>().ok()? * 1000;
            rest = &sec[2..];
            if let Some(frac) = rest.strip_prefix('.') {
                let digits = frac.bytes().take_while(u8::is_ascii_digit).count();
                let f: String = frac[..digits].chars().chain("000".chars()).take(3).collect();
                ms += f.parse::<i64>().ok()?;
                rest = &frac[digits..];
            }
        }
    }
    if let Some(sign @ ('+' | '-')) = rest.chars().next() {
        let off = rest.get(1..3)?.parse::<i64>().ok()? * 60 + rest.get(4..6).and_then(|m| m.parse().ok()).unwrap_or(0);
        ms -= if sign == '+' { off } else { -off } * 60_000;
    }
    Some(ms)
}

// ---- Core ----

/// The object the app holds. Per-core state (session, listeners) lives here; everything the service
/// knows lives in the shared Service. Later modules add per-core fields; all fields are Default.
#[derive(Default)]
pub struct Core {
    pub server_url: String,
    pub service: Arc<Mutex<Service>>,
    /// The store file, when made by `with_store`.
    pub store: Option<PathBuf>,
    pub session: Mutex<Option<Session>>,
    pub token_listener: Mutex<Option<Arc<TokenListenerRef>>>,
    // <- later modules: per-core runtime fields here
    pub sync: Mutex<crate::sync::SyncState>,
}

/// Shared services: "url:<server url>" for in-memory cores, "file:<absolute path>" for stores.
static SERVICES: Mutex<BTreeMap<String, Arc<Mutex<Service>>>> = Mutex::new(BTreeMap::new());

/// Locks ignoring poison (a panic inside a call is reported as code 2 and must not wedge the core).
pub fn lock<T>(m: &Mutex<T>) -> MutexGuard<'_, T> {
    m.lock().unwrap_or_else(|e| e.into_inner())
}

impl Core {
    pub fn open(server_url: String, store: Option<PathBuf>) -> Result<Core, CoreError> {
        let store = store.map(|p| std::path::absolute(&p).unwrap_or(p));
        let key = match &store {
            Some(p) => format!("file:{}", p.display()),
            None => format!("url:{server_url}"),
        };
        let service = lock(&SERVICES).entry(key).or_default().clone();
        let core = Core { server_url, service, store, ..Default::default() };
        if let Some(p) = &core.store {
            lock(&core.service).refresh(p).map_err(|m| CoreError::server(500, &m, "store_unreadable"))?;
        }
        core.with_service(|_| ());
        Ok(core)
    }

    /// Runs `f` on the shared service (reloaded first if another process changed the file) and
    /// saves the file afterwards when there is a store. Do not call back into C# inside `f`.
    pub fn with_service<R>(&self, f: impl FnOnce(&mut Service) -> R) -> R {
        let mut s = lock(&self.service);
        let ok = match &self.store {
            Some(p) => s.refresh(p).map_err(|e| s.store_error = Some(e)).is_ok(),
            None => true,
        };
        let r = f(&mut s);
        if let (Some(p), true) = (&self.store, ok) {
            s.save_to(p);
        }
        r
    }

    /// An address on the server: `path` (starting with "/") after the server URL.
    pub fn url(&self, path: &str) -> String {
        format!("{}{path}", self.server_url.trim_end_matches('/'))
    }

    /// The signed-in account's id, or SignedOut.
    pub fn me(&self) -> Result<String, CoreError> {
        let id = lock(&self.session).as_ref().map(|s| s.account.clone()).ok_or(CoreError::SignedOut)?;
        match self.with_service(|s| s.account(&id).is_some()) {
            true => Ok(id),
            false => Err(CoreError::SignedOut),
        }
    }
}

object_exports!(uniffi_nv_core_fn_clone_core, uniffi_nv_core_fn_free_core, Core);

export!(fn uniffi_nv_core_fn_constructor_core_new(server_url: RustBuffer) -> u64 {
    Ok(obj_out(Arc::new(Core::open(arg_str(server_url), None)?)))
});

export!(fn uniffi_nv_core_fn_constructor_core_with_store(server_url: RustBuffer, db_path: RustBuffer) -> u64 {
    Ok(obj_out(Arc::new(Core::open(arg_str(server_url), Some(PathBuf::from(arg_str(db_path))))?)))
});

export!(fn uniffi_nv_core_fn_method_core_has_store(core: &Core) -> i8 {
    Ok(core.store.is_some() as i8)
});
